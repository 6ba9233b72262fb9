/*
 * Plain record of a red point's id, status and text.
 */
using System;

public class redPoint
{
    public Int32 redPointId;
    public Int32 redPointStatus;
    public String redPointStr;
}
