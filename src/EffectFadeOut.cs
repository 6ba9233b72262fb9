/*
 * Fades an effect out by stopping its particle systems and playing its tweeners forward. The
 * tweeners are rewound whenever the object is disabled, so the next showing starts from the
 * beginning. Null entries in either array are skipped.
 */
using UnityEngine;

public class EffectFadeOut : MonoBehaviour
{	
	public ParticleSystem[] particleSystems;
	public UITweener[] tweeners;// 需要动态变换的特效

	public void OnDisable()
	{
		// 特效消失，重制 tweeners
		for( int i=0; i<tweeners.Length; ++i )
		{
			if( tweeners[i] != null )
				tweeners[i].ResetToBeginning();
		}
	}

    public void BeginFadeOut()
    {
        // 停止所有特效
        for (int i = 0; i < particleSystems.Length; ++i)
        {
            if (particleSystems[i] != null)
                particleSystems[i].Stop(false);// 只控制本身：不影响子集
        }

        for (int i = 0; i < tweeners.Length; ++i)
        {
            if (tweeners[i] != null)
                tweeners[i].PlayForward();
        }
    }

	public void EnableFadeOut()
	{
		for( int i=0; i<tweeners.Length; ++i )
		{
			if( tweeners[i] != null )
				tweeners[i].enabled = false;
		}
	}
}
