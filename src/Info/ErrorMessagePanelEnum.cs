/*
 * Three error panel kinds, with the None member as the zero default.
 */
namespace Info
{
	public enum ErrorMessagePanelEnum
	{
		ErrorMessagePanelEnumNone,
		ErrorMessagePanelEnumTeamEffect,
		ErrorMessagePanelEnumMessage
	}
}
