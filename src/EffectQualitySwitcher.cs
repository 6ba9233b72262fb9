/*
 * Shows the optional objects only at High quality. Because the stored quality starts at High,
 * nothing changes until a different quality is set.
 */
using UnityEngine;

public class EffectQualitySwitcher : MonoBehaviour
{
	public GameObject[] optionals;
	private EffectRuntimeQuality m_quality = EffectRuntimeQuality.High;

	public void SetQuality(EffectRuntimeQuality quality)
	{
		if (m_quality == quality)
			return;

		m_quality = quality;

		for (int i = 0; i < optionals.Length; ++i)
		{
			optionals[i].SetActive(quality == EffectRuntimeQuality.High);
		}
	}
}
