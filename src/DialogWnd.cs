/*
 * Runs a dialog sequence in a UI window. The static factory instantiates the prefab, stores the
 * list and resets the index, and Start then shows the first entry. SetDialog fills in the title,
 * background, one of two portraits, the talker name, the text and the voice for one entry. The
 * portraits fade or slide through the Enter, Focus and Unfocus coroutines, which blend between the
 * focus and unfocus colors captured in Awake. NextDialog advances through the list, adds a
 * transition when the group changes, and destroys the window after the last entry, which makes
 * OnDestroy hand music back to the main screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;

public class DialogWnd : MonoBehaviour {

    /// <summary>
    /// The entries being shown and the index of the current one; the factory sets both before Start
    /// reads them.
    /// </summary>
    protected List<_DIALOGDATA_> m_DialogDatas;
    protected int m_Index;

    protected UITexture m_Background;
    public UILabel m_Title;
    public UILabel m_Talker;
    public UILabel m_Content;
    public UISprite m_Left;
    public UISprite m_Right;
    public UISprite m_Press;
    public UIButtonMessage m_Skip;
    public UILabel m_AddFeeling;

    protected Color m_FocusColor;
    protected Color m_UnfocusColor;
    protected float m_FocusDepth;
    protected float m_UnfocusDepth;

    private AudioSource m_AudioSoure;

    /// <summary>
    /// Time.time when the current entry was shown; Update measures the press-prompt blink from it.
    /// </summary>
    private float m_Time;

    /// <summary>
    /// Speaker names last placed on each portrait side; an empty name marks that side as free for a
    /// new speaker.
    /// </summary>
    protected string m_NameLeft = string.Empty;
    protected string m_NameRight = string.Empty;

    #region Instance

	/// <summary>
	/// Set by the factory and cleared when the last entry ends; a second CreateDialogWnd call
	/// overwrites it.
	/// </summary>
	public static DialogWnd g_Instance = null;

    public static void CreateDialogWnd(uint dialog, bool skippable)
    {
        CreateDialogWnd(_DIALOGDATA_.Range(dialog), skippable);
    }

    public static void CreateDialogWnd(List<_DIALOGDATA_> list, bool skippable, int nAddFeeling = 0)
    {
        // An empty list creates no window and leaves g_Instance unchanged.
        if (list.Count <= 0)
            return;

        // Awake runs inside Instantiate, before the list is assigned, but Start runs later and
        // reads m_DialogDatas[m_Index], so these assignments must happen in this call.
        g_Instance = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/MaidWnd/DialogWnd"))).GetComponent<DialogWnd>();
        g_Instance.m_DialogDatas = list;
        g_Instance.m_Index = 0;
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_Skip.gameObject.SetActive(skippable);

        // The title panel is hidden only when the first entry has no title; SetDialog shows it
        // again for later titled entries but never hides it.
        if (list[0].pTitle == string.Empty)
            g_Instance.m_Title.transform.parent.gameObject.SetActive(false);

        // A zero bonus leaves the label inactive; Start checks the label's active state to decide
        // whether to run AddFeelAni. For example, 5 shows "+5".
        if (nAddFeeling != 0)
        {
            g_Instance.m_AddFeeling.gameObject.SetActive(true);
            g_Instance.m_AddFeeling.text = "+" + nAddFeeling.ToString();
        }
        return;
    }


    #endregion

    #region Operation

    #region Behavior

    void Awake()
    {
        m_Left.gameObject.SetActive(false);
        m_Right.gameObject.SetActive(false);

        // The brighter of the two prefab sprite colors (higher grayscale) becomes the focus color;
        // on a tie the right sprite's color is used.
        if (m_Left.color.grayscale > m_Right.color.grayscale)
        {
            m_FocusColor = m_Left.color;
            m_UnfocusColor = m_Right.color;
        }
        else
        {
            m_FocusColor = m_Right.color;
            m_UnfocusColor = m_Left.color;
        }

        // The smaller z of the two sprites becomes the focus depth and the larger the unfocus
        // depth; on a tie the right sprite's z counts as focus.
        if (m_Left.transform.localPosition.z < m_Right.transform.localPosition.z)
        {
            m_FocusDepth = m_Left.transform.localPosition.z;
            m_UnfocusDepth = m_Right.transform.localPosition.z;
        }
        else
        {
            m_FocusDepth = m_Right.transform.localPosition.z;
            m_UnfocusDepth = m_Left.transform.localPosition.z;
        }
    }

    void Start()
    {
        SetDialog(m_DialogDatas[m_Index]);
        if (m_AddFeeling.gameObject.activeSelf)
            StartCoroutine("AddFeelAni");
    }

    void Update()
    {
        // Elapsed time since the entry was shown drives a 0.6 s blink. At 0.45 s, 0.45 % 0.6 is
        // above 0.3, so "0092" shows; at 0.1 s, "0093" shows.
        float fRate = Time.time - m_Time;

        if (fRate % 0.6f <= 0.3f)
            m_Press.spriteName = "0093";
        else
            m_Press.spriteName = "0092";

        m_Press.MakePixelPerfect();

    }
    #endregion

    #region Slot
	public void OnMusic(){
		// GetInt defaults to 1, so music plays when the setting has never been saved.
		if(PlayerPrefs.GetInt("SystemMusic",1)!=0){
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_ORG_Mireruba"));
		}
	}

    void OnDestroy()
    {
        // Needs MainScreenControll.g_Instance to exist when this window is destroyed.
        MainScreenControll.g_Instance.OnMusic();
    }

    public void SetDialog(_DIALOGDATA_ dialogdata)
    {
        // Restarts the press-prompt blink phase for every new entry.
        m_Time = Time.time;

        #region Title

        // Without a new title, the label keeps its previous text and visibility.
        if (dialogdata.pTitle != string.Empty)
        {
            m_Title.text = dialogdata.pTitle;
            m_Title.transform.parent.gameObject.SetActive(true);
        }

        #endregion

        #region Background

        // A named background replaces any previous one and is placed top-pivoted at y = 640.
        if (dialogdata.pBackground != string.Empty)
        {
            if (m_Background != null)
                Destroy(m_Background.gameObject);
            m_Background = ((GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject(dialogdata.pBackground)))
                            .GetComponent<UITexture>();
            m_Background.gameObject.layer = gameObject.layer;
            m_Background.transform.parent = transform;
            m_Background.pivot = UIWidget.Pivot.Top;
            m_Background.transform.localPosition = new Vector3(0, 640, 0);

        }
        else if (m_Background == null)
        {
            // With no background yet, creates a 2048-scaled, textureless black layer at alpha 192.
            // Because its mainTexture is null, NextDialog skips the closing transition for it.
            m_Background = new GameObject().AddComponent<UITexture>();
            m_Background.transform.parent = transform;
            m_Background.gameObject.layer = gameObject.layer;
            m_Background.transform.localScale = new Vector3(2048, 2048, 1);
            m_Background.shader = Shader.Find("TELRELIN/Single");
            m_Background.mainTexture = null;
            m_Background.color = new Color32(0, 0, 0, 192);
        }

        #endregion

        #region Position

        // 0 means no portrait, 3 centers an id-0 speaker on the right sprite, 1 is left and 2 is
        // right. A known name keeps its side, then a free side is filled left first, then the
        // darker (unfocused) side is taken. With left "A", right "B" and new speaker "C", C
        // replaces A if the left sprite is darker.
        int m_Position;
        if (dialogdata.pAtlas == string.Empty)
        {
            m_Position = 0;
        }
        else if (dialogdata.id == 0)
        {
            m_Position = 3;
        }
        else if (m_NameLeft == dialogdata.pName)
        {
            m_Position = 1;
        }
        else if (m_NameRight == dialogdata.pName)
        {
            m_Position = 2;
        }
        else if (m_NameLeft == string.Empty)
        {
            m_Position = 1;
        }
        else if (m_NameRight == string.Empty)
        {
            m_Position = 2;
        }
        else if (m_Left.color.grayscale < m_Right.color.grayscale)
        {
            m_Position = 1;
        }
        else
        {
            m_Position = 2;
        }

        #endregion

        #region HeadPicture

        // The depth swap brings the speaking side forward. A hidden sprite slides in, the same
        // face fades back to focus, and a different face snaps to the focus color before the atlas
        // and sprite change.
        if (m_Position == 1)
        {
            m_NameLeft = dialogdata.pName;
            m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, m_FocusDepth);
            m_Right.transform.localPosition = new Vector3(m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, m_UnfocusDepth);

            if (!m_Left.gameObject.activeInHierarchy)
            {
                StartCoroutine(Enter(m_Left));
            }
            else if (m_Left.spriteName == dialogdata.pSprite + "head")
            {
                StartCoroutine(Focus(m_Left));
            }
            else
            {
                m_Left.color = m_FocusColor;

            }
            m_Left.atlas = dialogdata.pAtlas == string.Empty ? null : GData.dataLoadManager.LoadObject(dialogdata.pAtlas).GetComponent<UIAtlas>();
            m_Left.spriteName = dialogdata.pSprite + "head";
            m_Left.MakePixelPerfect();
        }

        else if (m_Position == 2)
        {
            m_NameRight = dialogdata.pName;
            m_Right.transform.localPosition = new Vector3(m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, m_FocusDepth);
            m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, m_UnfocusDepth);

            if (!m_Right.gameObject.activeInHierarchy)
            {
                StartCoroutine(Enter(m_Right));
            }
            else if (m_Right.spriteName == dialogdata.pSprite + "head")
            {
                StartCoroutine(Focus(m_Right));
            }
            else
            {

                m_Right.color = m_FocusColor;


            }

            m_Right.atlas = dialogdata.pAtlas == string.Empty ? null : GData.dataLoadManager.LoadObject(dialogdata.pAtlas).GetComponent<UIAtlas>();
            m_Right.spriteName = dialogdata.pSprite + "head";
            m_Right.MakePixelPerfect();
        }

        else if (m_Position == 3)
        {
            // Moves the right sprite to x = 0 without recording m_NameRight, so the previous
            // right-hand name still counts when later slots are chosen.
            m_Right.transform.localPosition = new Vector3(0, m_Right.transform.localPosition.y, m_FocusDepth);
            m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, m_UnfocusDepth);
            if (!m_Right.gameObject.activeInHierarchy)
            {
                StartCoroutine(Enter(m_Right));
            }
            else if (m_Right.spriteName == dialogdata.pSprite + "head")
            {
                StartCoroutine(Focus(m_Right));
            }
            else
            {
                m_Right.color = m_FocusColor;


            }

            m_Right.atlas = dialogdata.pAtlas == string.Empty ? null : GData.dataLoadManager.LoadObject(dialogdata.pAtlas).GetComponent<UIAtlas>();
            m_Right.spriteName = dialogdata.pSprite + "head";
            m_Right.MakePixelPerfect();
        }

        #endregion

        #region Unfocus

        // Dims each side that is not speaking, but only if it is shown and has an atlas; position
        // 0 dims both.
        if (m_Position != 1 && m_Left.gameObject.activeInHierarchy && m_Left.atlas != null)
        {
            StartCoroutine(Unfocus(m_Left));

        }

        if ((m_Position != 2 && m_Position != 3) && m_Right.gameObject.activeInHierarchy && m_Right.atlas != null)
        {
            StartCoroutine(Unfocus(m_Right));

        }

        #endregion
        #region Talker
        // The speaker name "user" is replaced by the player's own name.
        m_Talker.text = dialogdata.pName == "user" ? GData.PlayerParams.m_pName : dialogdata.pName;
        #endregion

        #region Content
        m_Content.text = dialogdata.pText;
        #endregion

        #region Voice

        if (dialogdata.pVoice != string.Empty)
        {
            AudioClip audioclip = GData.dataLoadManager.LoadAsAudioClip(dialogdata.pVoice);
            if (audioclip != null)
            {
                // The returned source is kept so NextDialog can stop the voice when the dialog
                // closes.
                m_AudioSoure = NGUITools.PlaySound(audioclip);
            }
        }

        #endregion
    }

    IEnumerator Unfocus(UISprite sprite)
    {
        // InverseLerp measures how far the sprite already is toward the unfocus color. Backdating
        // the start time by that share of 0.15 s continues a partial fade instead of restarting
        // it: halfway through, time becomes now minus 0.075, so the fade ends 0.075 s later.
        float fRate = Mathf.InverseLerp(m_FocusColor.grayscale, m_UnfocusColor.grayscale, sprite.color.grayscale);

        float time = Time.time - 0.15f * fRate;

        while (Time.time - time < 0.15f)
        {
            fRate = (Time.time - time) / 0.15f;
            sprite.color = Color.Lerp(m_FocusColor, m_UnfocusColor, fRate);
            yield return null;
        }
        // Sets the exact color after the loop, because the last frame's rate can stop short of 1.
        sprite.color = m_UnfocusColor;

    }

    IEnumerator Focus(UISprite sprite)
    {
        // Mirror of Unfocus: a sprite already partly bright needs only the remaining share of the
        // 0.15 s.
        float fRate = Mathf.InverseLerp(m_UnfocusColor.grayscale, m_FocusColor.grayscale, sprite.color.grayscale);

        float time = Time.time - 0.15f * fRate;

        while (Time.time - time < 0.15f)
        {
            fRate = (Time.time - time) / 0.15f;
            sprite.color = Color.Lerp(m_UnfocusColor, m_FocusColor, fRate);
            yield return null;
        }
        sprite.color = m_FocusColor;

    }

    IEnumerator Enter(UISprite sprite)
    {
        sprite.color = m_FocusColor;
        sprite.gameObject.SetActive(true);
        Vector3 pos = sprite.transform.localPosition;
        float time = Time.time;

        while (Time.time - time < 0.15f)
        {
            // Slides the sprite in from 1024 units away, on the side given by the sign of its x
            // scale, reaching rest after 0.15 s. A mirrored sprite with negative scale starts at
            // pos - 1024.
            sprite.transform.localPosition = pos + Vector3.right * 1024 * Mathf.Sign(sprite.transform.localScale.x) * (1.00f - (Time.time - time) / 0.15f);
            yield return null;
        }
        sprite.transform.localPosition = pos;
    }

    IEnumerator AddFeelAni()
    {
        // The label's target is 100 units higher and 36 units larger in scale than where it
        // starts.
        Vector3 location = m_AddFeeling.transform.localPosition + new Vector3(0, 100, 0);
        Vector3 localScale = m_AddFeeling.transform.localScale + new Vector3(36, 36, 0);
        float time = Time.time;
        while (Time.time - time < 1f)
        {
            float fRate = Mathf.Sin((Time.time - time) / 1f * Mathf.PI / 2);
            // Each frame lerps from the current value, not the start, using a sine-eased factor,
            // so the label closes in faster than the sine alone. It snaps to the target once 1 s
            // has passed.
            m_AddFeeling.transform.localPosition = Vector3.Lerp(m_AddFeeling.transform.localPosition, location, fRate);
            m_AddFeeling.transform.localScale = Vector3.Lerp(m_AddFeeling.transform.localScale, localScale, fRate);
            yield return null;
        }
        m_AddFeeling.transform.localPosition = location;
        m_AddFeeling.transform.localScale = localScale;
        yield break;
    }

    private void NextDialog()
    {
        // Pre-increment means the index has already moved to the next entry when the bounds check
        // runs.
        if (++m_Index < m_DialogDatas.Count)
        {
            // A change of uGroup between consecutive entries plays a switching transition before
            // the next entry is shown.
            if (m_Index >= 1 && m_DialogDatas[m_Index].uGroup != m_DialogDatas[m_Index - 1].uGroup)
            {
                Switching.CreateSwitching();
            }
            SetDialog(m_DialogDatas[m_Index]);
        }
        else
        {
            // When closing, a transition plays only if the current background has a real texture.
            if (m_Background != null && m_Background.mainTexture != null)
            {
                Switching.CreateSwitching();
            }
            if (m_AudioSoure != null)
            {
                m_AudioSoure.Stop();
                m_AudioSoure = null;
            }
            // Destroy takes effect at the end of the frame, so OnDestroy, and with it the return
            // of the music, runs after this method returns.
            Destroy(gameObject);
			g_Instance = null;
        }
    }

    private void SkipDialog()
    {
        // Setting the index to Count makes the increment in NextDialog overrun it, which goes
        // straight to the closing branch without any group transitions.
        m_Index = m_DialogDatas.Count;
        NextDialog();
    }

    #endregion

    #endregion
}
