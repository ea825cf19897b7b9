/*
 * Shows and removes one buff's visual effect. For the main player it shows a UI effect on the
 * battle panel's transform. For other players it asks EffectManager for a timed effect, which
 * arrives in a callback, then attaches it to the given parent and plays it. RemoveEffect releases
 * whichever effect exists and sets a removal flag, so an effect that arrives after removal is
 * released at once instead of shown.
 */
using UnityEngine;

public class BuffEffect
{
	public bool isCancelHitBack
	{
		get{ return m_isCancelHitBack;}
	}

	private string m_name;
	private bool m_bIsRemove;
	private EffectTimeout m_opEffect;
	private UIEffect m_mpEffect;
	private bool m_isCancelHitBack;

	public void AttachEffect(int buffId, string effect, bool isCancelHitBack, Transform attachParent, Vector3 attachPos, bool isMainPlayer, 
		float time, System.Action<object> callBack = null, object param =  null)
	{
		// The name is the effect string followed by the buff id; for example, "fx" and 12 give
		// "fx12".
		m_name = effect + buffId;
		m_bIsRemove = false;
		m_isCancelHitBack = isCancelHitBack;
		if(isMainPlayer)
		{
			AttachMpEffect(effect, attachParent, attachPos, time, callBack, param);
		}
		else
		{
			AttachOpEffect(effect, attachParent, attachPos, time, callBack, param);
		}
	}
	
	private void AttachMpEffect(string effect, Transform attachParent, Vector3 attachPos, float time, 
		System.Action<object> callBack = null, object param =  null)
	{
		m_mpEffect = UIEffect.ShowEffect (UIManager.GetPanel<PanelBattle>().transform, effect, time, callBack, param);
	}
	
	private void AttachOpEffect(string effect, Transform attachParent, Vector3 attachPos, float time, 
		System.Action<object> callBack = null, object param =  null)
	{
		EffectManager.singleton.GetEffect<EffectTimeout>(effect, delegate(EffectTimeout kEffect) 
		{
			// This callback can run after RemoveEffect. The flag check makes such a late effect
			// release itself.
			if(m_bIsRemove)
			{
				kEffect.Release();
				return;
			}
			
			if (kEffect == null)
			{
				return;
			}
			
			m_opEffect = kEffect;
			kEffect.Attach(attachPos , Vector3.zero, Space.Self, attachParent, 0.01f);
			kEffect.SetTimeOut(time);
			kEffect.SetCompleteCallBack (param, callBack);
			kEffect.Play ();
		}
		);
	}
	
	public void RemoveEffect()
	{
		if (m_opEffect != null)
		{
			m_opEffect.Release();
		}

		if(m_mpEffect != null)
		{
			m_mpEffect.Destroy();
		}

		m_bIsRemove = true;
	}
	
	public string name
	{
		get { return m_name; }			
	}
}
