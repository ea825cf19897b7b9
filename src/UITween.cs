/*
 * Moves the object back and forth forever between its start local position and m_posTarget, one
 * leg per m_fTweenTime seconds, swapping ends after each leg.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITween : MonoBehaviour {
	public Vector3 m_posTarget;
	public float m_fTweenTime;
	private Vector3 m_posSource;
	private float m_fEslapeTime = 0f;

	void Start () {
		m_posSource = gameObject.transform.localPosition;
	}

	void Update () {
		m_fEslapeTime += Time.deltaTime;	
		// Lerp clamps t, so a slow frame ends the leg exactly on target.
		float t = m_fEslapeTime / m_fTweenTime;
		gameObject.transform.localPosition = Vector3.Lerp (m_posSource, m_posTarget, t);

		if (t >= 1f) {
			m_fEslapeTime = 0f;
			Vector3 tmpPos = m_posSource;
			m_posSource = m_posTarget;
			m_posTarget = tmpPos;
		}
	}

	public void TweenTo(Vector3 targetPos, float fTime) {
		m_posTarget = targetPos;
		m_fTweenTime = fTime;
	}
}
