/*
 * Plays a one-shot explosion effect each time the object is enabled, then switches itself off.
 * OnEnable starts three tweens and a coroutine. The coroutine waits for the tweens, plays an
 * optional light tween, and hides the pieces. It then fires the first callback, waits for the
 * optional colour tween and fires the second callback. Deactivating the object runs OnDisable,
 * which shows and rewinds the pieces so the next enable replays from the start.
 */
using UnityEngine;
using System.Collections;

public class BoomEffect : MonoBehaviour {

    public TweenScale       m_BOOM;
    public TweenPosition    m_CloundRight;
    public TweenPosition    m_CloundLeft;
    public GameObject       m_CloundUp;
    public TweenScale       m_Light;
    public TweenColor       m_LightColor;

    public delegate void BoomEvent();

    public BoomEvent        m_BoomEventFunc = null;
    public BoomEvent        m_BoomEventFunc2 = null;

    void OnEnable()
    {
        this.m_BOOM.enabled = true;
        this.m_CloundRight.enabled = true;
        this.m_CloundLeft.enabled = true;

        StartCoroutine(OpenLight());
    }

    IEnumerator OpenLight()
    {
        // The loop ends as soon as any one of the three tweens has switched itself off, not when
        // all of them have.
        while (this.m_BOOM.enabled && this.m_CloundRight.enabled && this.m_CloundLeft.enabled)
            yield return null;

        if (this.m_Light != null)
        {
            this.m_Light.gameObject.SetActive(true);
            this.m_Light.enabled = true;
            while (this.m_Light.enabled)
                yield return null;
        }
        else
            yield return new WaitForSeconds(0.1f);
        
        this.m_CloundUp.SetActive(false);
        this.m_CloundRight.gameObject.SetActive(false);
        this.m_CloundLeft.gameObject.SetActive(false);
        this.m_BOOM.gameObject.SetActive(false);

        if (this.m_LightColor != null)
            this.m_LightColor.enabled = true;

        if (this.m_BoomEventFunc != null)
           this.m_BoomEventFunc();

        if (this.m_LightColor != null)
        {
            while (this.m_LightColor.enabled)
                yield return null;
        }
        if (this.m_BoomEventFunc2 != null)
            this.m_BoomEventFunc2();

        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        this.m_CloundUp.SetActive(true);
        this.m_CloundRight.gameObject.SetActive(true);
        this.m_CloundLeft.gameObject.SetActive(true);
        this.m_BOOM.gameObject.SetActive(true);

        this.m_BOOM.Reset();
        this.m_CloundRight.Reset();
        this.m_CloundLeft.Reset();

        // The light is rewound and hidden only when both light components are assigned; with just
        // one of them, its state carries over to the next play.
        if (this.m_Light != null && this.m_LightColor != null)
        {
            this.m_Light.Reset();
            this.m_LightColor.Reset();
            this.m_Light.gameObject.SetActive(false);
        }
    }
}
