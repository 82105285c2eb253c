/*
 * Runs a scripted tutorial as an overlay window that plays a list of step records in order. Each
 * step type draws its own highlight, comment bubble, pointer and text, and decides when the player
 * has done what the step asks. A full-screen BoxCollider on this object receives NGUI hover,
 * press, click and drag events and passes them to the handler delegates the current step has
 * installed. When a step completes, FinishStep either advances directly or uses SendMessage to
 * call the scripted handler named by the step; those handlers drive game windows, battles and
 * local player data and then call NextStep. The sprites, labels and material copies a step creates
 * are destroyed before the next step starts, and destroying the window turns the cameras back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

/// <summary>
/// Holds the running tutorial, the current step index and the per-step input handlers. The public
/// sprite and label fields are templates that steps clone and never show directly.
/// </summary>
public class TutorialWnd : MonoBehaviour
{
    // Hover handler (sent if the item supports it)
    private delegate void HoverFunc(bool isOver);
    /// <summary>
    /// Null whenever the current step has not installed a hover handler; OnHover then ignores the
    /// event.
    /// </summary>
    HoverFunc m_HoverFunc = null;

    // Press handler (sent if the item supports it)
    private delegate void PressFunc(bool isPressed);
    /// <summary>
    /// Set by the click and drag steps; ResetCollider clears it at the start of each step so a
    /// press cannot reach the previous step's target.
    /// </summary>
    PressFunc m_PressFunc = null;

    // Click handler (sent if the item supports it)
    private delegate void ClickFunc();
    /// <summary>
    /// Replaced as a summary step moves through its pages: it first skips the fade, then waits for
    /// the next page, then finishes the step.
    /// </summary>
    ClickFunc m_ClickFunc = null;

    // Drag handler (sent if the item supports it)
    private delegate void DragFunc(Vector2 delta);
    /// <summary>
    /// Only the assign-drag step sets this; it forwards drag deltas to the highlighted item.
    /// </summary>
    DragFunc m_DragFunc = null;

    /// <summary>
    /// Background template for summary steps; each clone gets its atlas and sprite name from the
    /// step's first parameter.
    /// </summary>
    public UISprite m_CachedBackground;
    /// <summary>
    /// Highlight template. Awake gives it a private material copy, and OnDestroy destroys that
    /// copy.
    /// </summary>
    public UISprite m_CachedMark;
    /// <summary>
    /// Drawn just behind each mark and slightly larger; it also gets a private material copy in
    /// Awake.
    /// </summary>
    public UISprite m_CachedBlackMark;
    /// <summary>
    /// Bubble template for CreateComment; each clone is sized to fit its label.
    /// </summary>
    public UISprite m_CachedComment;
    /// <summary>
    /// Pointer template for the assign-click step, which bounces it toward the highlighted button.
    /// </summary>
    public UISprite m_CachedFinger;
    /// <summary>
    /// Shadow template placed one unit behind the adventurer animation in each comment bubble.
    /// </summary>
    public UISprite m_CachedShadow;
    /// <summary>
    /// Arrow template for the assign-drag step; it is only cloned when the step gives at least one
    /// path point beyond the mark.
    /// </summary>
    public UISprite m_CachedArrow;
    /// <summary>
    /// Label template for the text inside comment bubbles.
    /// </summary>
    public UILabel m_CachedNormalText;
    public UILabel m_CachedNormalTextEX;
    /// <summary>
    /// Label template used by SummaryEX for the fifth text block and every block after it.
    /// </summary>
    public UILabel m_CachedAssignText;
    public UILabel m_CachedAssignTextEX;
    /// <summary>
    /// Summary steps clone this twice: one copy holds the settled text and the other fades in the
    /// current page.
    /// </summary>
    public UILabel m_CachedSummaryText;
    /// <summary>
    /// Adventurer animation template shown in the corner of each comment bubble; CreateComment
    /// picks its atlas from the player's servant value.
    /// </summary>
    public UISpriteAnimation m_CachedAdventurer;

    /// <summary>
    /// GameObjects and Materials created for the current step. ClearGarbages destroys them all and
    /// empties the list, so anything a step adds here disappears when the next step begins.
    /// </summary>
    List<Object> m_Garbages = new List<Object>();

    /// <summary>
    /// Steps to play in order; CreateTutorialWnd assigns it before Start reads it.
    /// </summary>
    List<_TUTORIALDATA_> m_Tutorials = null;

    /// <summary>
    /// Index into m_Tutorials of the step being shown; NextStep increments it, and the window
    /// destroys itself once it passes the last step.
    /// </summary>
    int m_Index = 0;

    /// <summary>
    /// Set to the most recently created window; OnDestroy does not clear it.
    /// </summary>
    public static TutorialWnd g_Instance = null;

    // static
    // 建立UI
    public static void CreateTutorialWnd(uint id)
    {
        // Looks up the steps for the id through _TUTORIALDATA_.Range and opens a window with them.
        CreateTutorialWnd(_TUTORIALDATA_.Range(id));
    }
    /// <summary>
    /// Instantiates the window prefab under the main panel and assigns the step list right away.
    /// Start only runs on a later frame, so the list is already in place when the first step is
    /// built.
    /// </summary>
    public static void CreateTutorialWnd(List<_TUTORIALDATA_> list)
    {
        g_Instance = ((GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject(
            "THSGUIEx/CreateCharacterWnd/TutorialWnd"))).GetComponent<TutorialWnd>();
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_Tutorials = list;
        g_Instance.gameObject.SetActive(true);
    }

    // Method
    // Unity
    void Awake()
    {
        // Gives the highlight its own material copy so that the shader change and texture below do
        // not alter a material other sprites may share. The main texture is also bound as
        // _AlphaTex.
        this.m_CachedMark.material = new Material(this.m_CachedMark.material);
        this.m_CachedMark.material.shader = Shader.Find("FY/Single");
        this.m_CachedMark.material.SetTexture("_AlphaTex",
            this.m_CachedMark.material.GetTexture("_MainTex"));
        // Gets the same treatment as the highlight, but with a different shader.
        this.m_CachedBlackMark.material = new Material(this.m_CachedBlackMark.material);
        this.m_CachedBlackMark.material.shader = Shader.Find("FY/SpreadSingle");
        this.m_CachedBlackMark.material.SetTexture("_AlphaTex",
            this.m_CachedBlackMark.material.GetTexture("_MainTex"));
    }
    /// <summary>
    /// Every run begins at the first step; UpdateData builds it.
    /// </summary>
    void Start()
    {
        this.m_Index = 0;
        this.UpdateData();
    }
    // tutorial steps
    void UpdateData()
    {
        // Restores the full-screen collider and removes the previous step's handlers and objects
        // before the new step builds its own.
        this.ResetCollider();
        this.ClearGarbages();
        // Each step type runs as a coroutine. A type not listed here builds nothing and installs
        // no handlers, so only a later NextStep call could move past it.
        switch (this.m_Tutorials[this.m_Index].cType)
        {
            case _TUTORIALDATA_.Type.SUMMARY:
                StartCoroutine(UpdateDataSummary(this.m_Tutorials[this.m_Index]));
                break;
            case _TUTORIALDATA_.Type.DIALOG:
                StartCoroutine(UpdateDataDialog(this.m_Tutorials[this.m_Index]));
                break;
            case _TUTORIALDATA_.Type.DELAY:
                StartCoroutine(UpdateDataDelay(this.m_Tutorials[this.m_Index]));
                break;
            case _TUTORIALDATA_.Type.RANDOM_CLICK:
                StartCoroutine(UpdateDataRandomClick(this.m_Tutorials[this.m_Index]));
                break;
            case _TUTORIALDATA_.Type.ASSIGN_CLICK:
                StartCoroutine(UpdateDataAssignClick(this.m_Tutorials[this.m_Index]));
                break;
            case _TUTORIALDATA_.Type.ASSIGN_DRAG:
                StartCoroutine(UpdateDataAssignDrag(this.m_Tutorials[this.m_Index]));
                break;
            case _TUTORIALDATA_.Type.SUMMARY_EX:
                StartCoroutine(UpdateDataSummaryEX(this.m_Tutorials[this.m_Index]));
                break;
        }
    }
    /// <summary>
    /// Shows a full-screen background with text that the player pages through by tapping.
    /// pParams[0] gives the background, pParams[1] the text layout, and pParams[2] the pages.
    /// </summary>
    IEnumerator UpdateDataSummary(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(false, false);
        // Plays the Switching transition unless the previous step was also a summary with the same
        // background and layout parameters, so pages that share a background follow each other
        // without a transition.
        if (this.m_Index == 0
            || this.m_Tutorials[this.m_Index - 1].cType != _TUTORIALDATA_.Type.SUMMARY
            || this.m_Tutorials[this.m_Index - 1].pParams[0] != tutorialData.pParams[0]
            || this.m_Tutorials[this.m_Index - 1].pParams[1] != tutorialData.pParams[1])
        {
            // The transition is started before the background and text are built in this same
            // frame.
            Switching.CreateSwitching();
        }

        // background picture
        string[] subs = tutorialData.pParams[0].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
            System.StringSplitOptions.RemoveEmptyEntries);
        // pParams[0] is split on semicolons, spaces, parentheses and line breaks, for example
        // "(Atlas/Path;SpriteName;rgb)". The first token is the atlas asset and the second is the
        // sprite name. An optional third token, "rgb" or "alpha", changes which texture the
        // material uses.
        if (subs.Length >= 2)
        {
            UISprite background = Instantiate(this.m_CachedBackground) as UISprite;
            background.atlas = GData.dataLoadManager.LoadObject(subs[0]).GetComponent<UIAtlas>();
            background.spriteName = subs[1];
            background.transform.parent = this.transform;
            background.MakePixelPerfect();
            this.m_Garbages.Add(background.gameObject);
            // With "rgb", a material copy is made and its _AlphaTex is cleared. The copy goes into
            // m_Garbages so that it is destroyed along with the sprite.
            if (subs.Length >= 3 && subs[2] == "rgb")
            {
                background.material = new Material(background.material);
                background.material.SetTexture("_AlphaTex", null);
                this.m_Garbages.Add(background.material);
            }
            else if (subs.Length >= 3 && subs[2] == "alpha")
            {
                // With "alpha", the texture bound as _AlphaTex is moved into _MainTex and
                // _AlphaTex is cleared, on a material copy that is also destroyed with the step.
                background.material = new Material(background.material);
                background.material.SetTexture("_MainTex",
                    background.material.GetTexture("_AlphaTex"));
                background.material.SetTexture("_AlphaTex", null);
                this.m_Garbages.Add(background.material);
            }
        }

        // text
        UILabel text = Instantiate(this.m_CachedSummaryText) as UILabel;
        // The first label holds the text already read.
        text.transform.parent = this.transform;
        this.m_Garbages.Add(text.gameObject);
        // The second label holds only the current page, and its alpha is faded from 0 to 1.
        UILabel textfade = Instantiate(this.m_CachedSummaryText) as UILabel;
        textfade.transform.parent = this.transform;
        this.m_Garbages.Add(textfade.gameObject);

        // nPosX ; nPosY ; nSize ; n_Gap
        subs = tutorialData.pParams[1].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
            System.StringSplitOptions.RemoveEmptyEntries);
        // pParams[1] gives x and y first, then an optional uniform scale, then an optional line
        // gap. Each extra value is applied only when present; "100;200;1.5" places both labels at
        // (100,200) with scale 1.5 and keeps their default gap.
        if (subs.Length >= 2)
        {
            text.transform.localPosition = new Vector3(float.Parse(subs[0]), float.Parse(subs[1]),
                text.transform.localPosition.z);
            textfade.transform.localPosition = new Vector3(float.Parse(subs[0]), float.Parse(subs[1]),
                textfade.transform.localPosition.z);
        }
        if (subs.Length >= 3)
        {
            text.transform.localScale = new Vector3(float.Parse(subs[2]), float.Parse(subs[2]), 1f);
            textfade.transform.localScale = new Vector3(float.Parse(subs[2]), float.Parse(subs[2]), 1f);
        }
        if (subs.Length >= 4)
        {
            text.m_Gap = new Vector2(text.m_Gap.x, float.Parse(subs[3]));
            textfade.m_Gap = new Vector2(textfade.m_Gap.x, float.Parse(subs[3]));
        }
        // Pages are separated by the literal token "[FFFFFF][-]"; empty pieces are dropped.
        string[] summaries = tutorialData.pParams[2].Split(new string[] { "[FFFFFF][-]" },
            System.StringSplitOptions.RemoveEmptyEntries);
        // With a single page, there is no fade and no paging: the text is shown at once and any
        // tap finishes the step.
        if (summaries.Length <= 1)
        {
            this.m_ClickFunc = FinishStep;
            text.text = summaries[0];
            textfade.text = string.Empty;
            this.m_ClickFunc = FinishStep;
            yield break;
        }
        // Covers a tap that arrives before the first fade installs its own handler.
        this.m_ClickFunc = FinishStep;
        // For page i, both labels get the same line layout, so the fading page lines up under the
        // settled text. Pages [A\n, B\n, C] at i=1 give text = A\n followed by B's newline, and
        // textfade = A's newline followed by B\n. C contributes no newlines.
        for (int i = 0; i < summaries.Length; i++)
        {
            // text
            text.text = string.Empty;
            // Earlier pages go into text in full, but into textfade only as their newlines, which
            // keeps textfade's current page on the right line.
            textfade.text = string.Empty;
            for (int j = 0; j < i; j++)
            {
                text.text += summaries[j];
                foreach (var c in summaries[j])
                {
                    if (c == '\n')
                    {
                        textfade.text += c;
                    }
                }
            }
            // The current page is visible only in textfade; text receives just its newline
            // characters.
            textfade.text += summaries[i];
            foreach (var c in summaries[i])
            {
                if (c == '\n')
                {
                    text.text += c;
                }
            }
            // Newlines from later pages are added to both labels so that both keep the same line
            // count and the same anchoring.
            for (int j = i + 1; j < summaries.Length; j++)
            {
                foreach (var c in summaries[j])
                {
                    if (c == '\n')
                    {
                        text.text += c;
                        textfade.text += c;
                    }
                }
            }

            // fade
            float now = Time.time;
            // A tap during the fade sets the start time to float.MinValue. The while condition is
            // then false at once, and the fade jumps to full alpha.
            this.m_ClickFunc = () =>
            {
                now = float.MinValue;
            };
            // The fade lasts 0.3 seconds: 0.15 s after the start, alpha is 0.5.
            while (Time.time < now + 0.3f)
            {
                textfade.alpha = (Time.time - now) / 0.3f;
                yield return null;
            }
            textfade.alpha = 1f;

            // next
            if (i >= summaries.Length - 1)
            {
                // After the last page, the next tap finishes the step.
                this.m_ClickFunc = FinishStep;
                yield break;
            }
            else
            {
                // Between pages, the coroutine waits for one tap before building the next page.
                bool next = false;
                this.m_ClickFunc = () =>
                {
                    next = true;
                };
                while (!next)
                {
                    yield return null;
                }
            }
        }
        yield break;
    }
    /// <summary>
    /// Opens a DialogWnd with a dialog sequence chosen by the player's type: pParams[0], [1] or [2]
    /// for types 1, 2 or 3. For any other type, the list stays empty.
    /// </summary>
    IEnumerator UpdateDataDialog(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(false, false);
        // Keeps subs empty when the player type matches none of the branches, so the foreach below
        // adds nothing.
        string[] subs = new string[0];
        // Only player types 1, 2 and 3 are handled; each selects its own parameter string.
        if (GData.PlayerParams.m_cType == 1)
        {
            subs = tutorialData.pParams[0].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
                System.StringSplitOptions.RemoveEmptyEntries);
        }
        else if (GData.PlayerParams.m_cType == 2)
        {
            subs = tutorialData.pParams[1].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
                System.StringSplitOptions.RemoveEmptyEntries);
        }
        else if (GData.PlayerParams.m_cType == 3)
        {
            subs = tutorialData.pParams[2].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
                System.StringSplitOptions.RemoveEmptyEntries);
        }
        // Each token must parse as a uint id, or uint.Parse throws. Each id adds the records
        // _DIALOGDATA_.Range returns, in token order.
        List<_DIALOGDATA_> list = new List<_DIALOGDATA_>();
        foreach (var sub in subs)
        {
            list.AddRange(_DIALOGDATA_.Range(uint.Parse(sub)));
        }
        // The transition is played before the dialog window is created.
        Switching.CreateSwitching();

        // create DialogWnd
        DialogWnd.CreateDialogWnd(list, false, 0);
        // The dialog window is created and OnMusic is called on it right away.
        DialogWnd.g_Instance.OnMusic();

        // clickfunc
        this.m_ClickFunc = () =>
        {
            // A tap moves the dialog on. The step finishes on the first tap that finds no dialog
            // window after that, so the player has to tap once more after the dialog closes.
            if (DialogWnd.g_Instance != null)
            {
                DialogWnd.g_Instance.SendMessage("NextDialog");
            }
            if (DialogWnd.g_Instance == null)
            {
                this.FinishStep();
            }
        };

        yield break;
    }
    /// <summary>
    /// Waits pParams[0] milliseconds and then finishes; "1500" waits 1.5 seconds. Only the cameras'
    /// enabled flags are changed, not their active state.
    /// </summary>
    IEnumerator UpdateDataDelay(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(false);

        // wait
        yield return new WaitForSeconds(int.Parse(tutorialData.pParams[0]) / 1000f);

        // finish
        this.FinishStep();
    }
    /// <summary>
    /// A tap anywhere on the full-screen collider finishes the step. The mark from pParams[0] and
    /// the comment from pParams[1] and [2] are only drawn when enough values are given.
    /// </summary>
    IEnumerator UpdateDataRandomClick(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(false);
        // The handler is installed before the visuals so that a tap is accepted even if the mark
        // or comment parameters are missing.
        this.m_ClickFunc = FinishStep;

        // mark
        // nPosX ; nPosY ; nSizeX ; nSizeY
        string[] subs = tutorialData.pParams[0].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
            System.StringSplitOptions.RemoveEmptyEntries);
        // Four values are needed: the mark's centre x and y, then its width and height.
        if (subs.Length >= 4)
        {
            this.CreateMark(float.Parse(subs[0]), float.Parse(subs[1]), float.Parse(subs[2]), float.Parse(subs[3]));
        }

        // comment
        // nPosX ; nPosY
        subs = tutorialData.pParams[1].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
            System.StringSplitOptions.RemoveEmptyEntries);
        // The comment needs an x and y; its text is taken from pParams[2].
        if (subs.Length >= 2)
        {
            this.CreateComment(float.Parse(subs[0]), float.Parse(subs[1]), tutorialData.pParams[2]);
        }

        yield break;
    }
    /// <summary>
    /// Points at one named button and forwards the player's input to it. pParams[0] names the
    /// TutorialMsg to find, pParams[2] is the optional comment, and pPostMsg picks who handles the
    /// click.
    /// </summary>
    IEnumerator UpdateDataAssignClick(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(false);
        // Waits one frame before searching, so buttons created in the same frame can be found.
        yield return null;

        // find button
        TutorialMsg button = null;
        // Polls every frame until a TutorialMsg with the requested name exists under the main
        // panel.
        while ((button = this.FindMsg(tutorialData.pParams[0])) == null)
        {
            yield return null;
        }
        // Waits until the button's world x is no longer below -360 before moving on.
        while (button.transform.position.x < -360f)
        {
            yield return null;
        }

        // wait stop moving
        Vector3 pos = button.transform.position;
        // Waits until the button's position is the same on two frames in a row, so the mark is
        // drawn where the button comes to rest.
        while(true)
        {
            yield return null;
            if (button.transform.position == pos)
            {
                break;
            }
            pos = button.transform.position;
        }

        // function
        this.m_HoverFunc = (bool isOver) =>
        {
            // Hover and press go to the button itself, so it shows its normal feedback even though
            // the tap lands on this window's collider.
            button.gameObject.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
        };
        this.m_PressFunc = (bool isPressed) =>
        {
            button.gameObject.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
        };
        // With no post message, the click is forwarded to the button and the step then advances.
        // With a post message, the click is not forwarded; the named handler gets the button as
        // its parameter and usually sends OnClick itself.
        this.m_ClickFunc = () =>
        {

            if (tutorialData.pPostMsg == string.Empty)
            {
                button.gameObject.SendMessage("OnClick",
                    SendMessageOptions.DontRequireReceiver);
            }
            // The button is passed along so that the handler chosen by pPostMsg can act on it.
            this.FinishStep(button);
        };
        (this.collider as BoxCollider).center = button.transform.position + button.GetComponent<BoxCollider>().center;
        (this.collider as BoxCollider).size = Vector3.Scale(button.transform.lossyScale, (button.collider as BoxCollider).size);

        // mark
        UISprite mark = this.CreateMark((this.collider as BoxCollider).center.x, (this.collider as BoxCollider).center.y,
            (this.collider as BoxCollider).size.x + 15, (this.collider as BoxCollider).size.y + 15);

        // comment
        UISprite comment = null;
        // An empty pParams[2] means no comment bubble and no adventurer.
        if (tutorialData.pParams[2] != string.Empty)
        {
            if (mark == null)
            {
                comment = this.CreateComment(0f, 0f, tutorialData.pParams[2]);
            }
            else
            {
                // If the mark spans the line y=400, the bubble goes to y=300. Otherwise it sits
                // 200 units below the bottom edge of a mark in the upper half, or 200 above the
                // top edge of a mark in the lower half. For example, a mark at y=250 with height
                // 100 gives a bubble at 250-50-200=0.
                if (mark.transform.localPosition.y + mark.transform.localScale.y / 2f > 400f
                    && mark.transform.localPosition.y - mark.transform.localScale.y / 2f < 400f)
                {
                    comment = this.CreateComment(0f, 300f, tutorialData.pParams[2]);
                }
                else if (mark.transform.localPosition.y > 0f)
                {
                    comment = this.CreateComment(0f,
                        mark.transform.localPosition.y - mark.transform.localScale.y / 2f - 200f, tutorialData.pParams[2]);
                }
                else
                {
                    comment = this.CreateComment(0f,
                        mark.transform.localPosition.y + mark.transform.localScale.y / 2f + 200f, tutorialData.pParams[2]);
                }
            }
        }

        // finger
        UISprite finger = Instantiate(this.m_CachedFinger) as UISprite;
        // The finger is cloned before any position is set, then placed below.
        finger.transform.parent = this.transform;
        // With a bubble present, the x edges of the bubble and the mark are sorted and the two
        // middle values are averaged. For a bubble from -300 to 300 and a mark from 100 to 200,
        // the sorted list is -300, 100, 200, 300, and the finger goes to x=150.
        if (comment != null)
        {
            List<float> list = new List<float>();
            list.Add(comment.transform.localPosition.x + comment.transform.localScale.x / 2f);
            list.Add(comment.transform.localPosition.x - comment.transform.localScale.x / 2f);
            list.Add(mark.transform.localPosition.x + mark.transform.localScale.x / 2f);
            list.Add(mark.transform.localPosition.x - mark.transform.localScale.x / 2f);
            list.Sort();
            finger.transform.localPosition = Vector3.right * (list[1] + list[2]) / 2f;
        }
        else
        {
            // Without a bubble, the finger is centred on the mark horizontally.
            finger.transform.localPosition = Vector3.right * mark.transform.localPosition.x;
        }
        // A mark in the upper half gets the finger just under its bottom edge. A mark at or below
        // y=0 gets it just over its top edge.
        if (mark.transform.localPosition.y > 0f)
        {
            finger.transform.localPosition += Vector3.up *
                (mark.transform.localPosition.y - mark.transform.localScale.y / 2f
                - finger.transform.localScale.y / 2f);
        }
        else
        {
            finger.transform.localPosition += Vector3.up *
                (mark.transform.localPosition.y + mark.transform.localScale.y / 2f
                + finger.transform.localScale.y / 2f);
        }
        // A finger placed above the mark is flipped vertically so that it still points at the
        // mark.
        if (mark.transform.localPosition.y <= 0f)
        {
            finger.transform.localScale = Vector3.Scale(finger.transform.localScale,
                new Vector3(1f, -1f, 1f));
        }
        this.m_Garbages.Add(finger.gameObject);

        // The bounce offset is |sin(elapsed/0.5·π)|·20, a 20-unit hop every 0.5 s. Its sign
        // follows the finger's y scale, so the finger always moves toward the mark.
        float now = Time.time;
        pos = finger.transform.localPosition;
        // The loop ends when ClearGarbages destroys the finger or when NextStep stops all
        // coroutines.
        while (finger != null)
        {
            finger.transform.localPosition = pos + Vector3.up *
                Mathf.Abs(Mathf.Sin((Time.time - now) / 0.5f * Mathf.PI)) * 20f * Mathf.Sign(finger.transform.localScale.y);
            yield return null;
        }

        yield break;
    }
    /// <summary>
    /// Has the player drag the named item from pParams[0], with a mark and an optional animated
    /// arrow path from pParams[1]. Releasing the item ends the step.
    /// </summary>
    IEnumerator UpdateDataAssignDrag(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(true, false);

        // find drag and drop item
        TutorialMsg button = this.FindMsg(tutorialData.pParams[0]);
        // Unlike the click step, there is no polling: if the item is not there on the first frame,
        // the step finishes at once.
        if (button == null)
        {
            this.FinishStep();
            yield break;
        }

        // variable
        UISprite arrow = null;
        // Arrow animation time is measured from here and reset on every press or release.
        float arrowTime = Time.time;

        // function
        bool canRelease = false;
        // Hover, click and drag are forwarded to the item without any condition.
        this.m_HoverFunc = (bool isOver) =>
        {
            button.gameObject.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
        };
        this.m_ClickFunc = () =>
        {
            button.gameObject.SendMessage("OnClick",
                SendMessageOptions.DontRequireReceiver);
        };
        this.m_DragFunc = (Vector2 delta) =>
        {
            button.gameObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        };
        // Only this handler decides when the step ends.
        this.m_PressFunc = (bool isPressed) =>
        {
            // A release that comes before any press through this window is ignored, so a press
            // that started elsewhere cannot finish the step.
            if (!canRelease && !isPressed)
            {
                return;
            }
            // Set on the first press; from then on, releases count.
            canRelease = true;
            // The arrow is hidden while the item is held and shown again once it is let go.
            if (arrow != null)
            {
                arrow.gameObject.SetActive(!isPressed);
            }
            arrowTime = Time.time;
            // Presses are always forwarded. A release is forwarded only when there is no post
            // message; otherwise the named handler decides whether to send the release, as the
            // CheckEliminateRune handlers do.
            if (isPressed || tutorialData.pPostMsg == string.Empty)
            {
                button.gameObject.SendMessage("OnPress", isPressed,
                    SendMessageOptions.DontRequireReceiver);
            }
            // Every counted release ends the step. When a post-message handler rejects the drop,
            // it neither advances nor clears these handlers, so the player can drag again.
            if (!isPressed)
            {
                this.FinishStep(button);
            }
        };
        // The item's GetProjectedCollider is given this window's collider. The arrow path below
        // starts from that collider's centre.
        button.GetProjectedCollider(this.collider as BoxCollider);

        // mark
        // nPosX ; nPosY ; nSizeX ; nSizeY
        string[] subs = tutorialData.pParams[1].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
            System.StringSplitOptions.RemoveEmptyEntries);
        UISprite mark = null;
        // The first four values give the mark's centre and size; any values after them are arrow
        // path points.
        if (subs.Length >= 4)
        {
            mark = this.CreateMark(float.Parse(subs[0]), float.Parse(subs[1]), float.Parse(subs[2]), float.Parse(subs[3]));
        }

        // comment
        if (tutorialData.pParams[2] != string.Empty)
        {
            if (mark == null)
            {
                this.CreateComment(0f, 0f, tutorialData.pParams[2]);
            }
            else if (mark.transform.localPosition.y > 0f)
            {
                this.CreateComment(0f, mark.transform.localPosition.y - mark.transform.localScale.y / 2f - 200f,
                    tutorialData.pParams[2]);
            }
            else
            {
                this.CreateComment(0f, mark.transform.localPosition.y + mark.transform.localScale.y / 2f + 200f,
                    tutorialData.pParams[2]);
            }
        }

        // Stays null when there are fewer than six values, and the tick loop below then never
        // runs.
        Vector3[] arrowPos = null;
        // arrow
        // nPosX ; nPosY ; nPosX ; nPosY ...
        if (subs.Length >= 6)
        {
            // The arrow belongs to the step and is destroyed with it.
            arrow = Instantiate(this.m_CachedArrow) as UISprite;
            arrow.transform.parent = this.transform;
            this.m_Garbages.Add(arrow.gameObject);
            // One slot for the start point plus one for each x/y pair after the mark values. Eight
            // values give (8-4)/2+1 = 3 points: the collider centre, (subs[4],subs[5]) and
            // (subs[6],subs[7]).
            arrowPos = new Vector3[(subs.Length - 4) / 2 + 1];
            // The path starts at the centre of the collider that GetProjectedCollider filled in.
            arrowPos[0] = (this.collider as BoxCollider).center;
            // Point i takes the tokens at i*2+2 and i*2+3, so point 1 uses subs[4] and subs[5].
            // Each keeps the arrow's own z.
            for (int i = 1; i < arrowPos.Length; i++)
            {
                arrowPos[i] = new Vector3(float.Parse(subs[i * 2 + 2]),
                    float.Parse(subs[i * 2 + 3]), arrow.transform.localPosition.z);
            }
        }

        // Tick
        while (arrow != null)
        {
            // Each 0.5 s cycle animates one segment, and the segments repeat in a loop. With 3
            // points and 0.8 s elapsed, i = (int)1.6 % 2 = 1.
            int i = (int)((Time.time - arrowTime) / 0.5f) % (arrowPos.Length - 1);
            // Time within the current segment, between 0 and 0.5 s.
            float t = (Time.time - arrowTime) % 0.5f;
            // For the first 0.1 s of each segment, the arrow holds still at the segment's start.
            if (t < 0.1f)
            {
                arrow.transform.localPosition = arrowPos[i];
            }
            else
            {
                // For the remaining 0.4 s it eases toward the next point with a cubic curve. At
                // t=0.3 the progress is (0.2/0.4)³ = 0.125. Because i is at most Length-2, i+1 is
                // always a valid index.
                arrow.transform.localPosition = Vector3.Lerp(arrowPos[i],
                    arrowPos[i + 1], Mathf.Pow((t - 0.1f) / 0.4f, 3f));
            }
            yield return null;
        }

        yield break;
    }
    /// <summary>
    /// Like the summary step, but with several independently placed labels on one background and no
    /// paging; any tap finishes it.
    /// </summary>
    IEnumerator UpdateDataSummaryEX(_TUTORIALDATA_ tutorialData)
    {
        // init
        this.SetCamera(false, false);
        // Plays the Switching transition unless the previous step has type SUMMARY with the same
        // first two parameters as this step.
        if (this.m_Index == 0
            || this.m_Tutorials[this.m_Index - 1].cType != _TUTORIALDATA_.Type.SUMMARY
            || this.m_Tutorials[this.m_Index - 1].pParams[0] != tutorialData.pParams[0]
            || this.m_Tutorials[this.m_Index - 1].pParams[1] != tutorialData.pParams[1])
        {
            Switching.CreateSwitching();
        }

        // background picture
        string[] subs = tutorialData.pParams[0].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
            System.StringSplitOptions.RemoveEmptyEntries);
        // The background is parsed exactly as in UpdateDataSummary, including the "rgb" and
        // "alpha" material modes.
        if (subs.Length >= 2)
        {
            UISprite background = Instantiate(this.m_CachedBackground) as UISprite;
            background.atlas = GData.dataLoadManager.LoadObject(subs[0]).GetComponent<UIAtlas>();
            background.spriteName = subs[1];
            background.transform.parent = this.transform;
            background.MakePixelPerfect();
            this.m_Garbages.Add(background.gameObject);
            if (subs.Length >= 3 && subs[2] == "rgb")
            {
                background.material = new Material(background.material);
                background.material.SetTexture("_AlphaTex", null);
                this.m_Garbages.Add(background.material);
            }
            else if (subs.Length >= 3 && subs[2] == "alpha")
            {
                background.material = new Material(background.material);
                background.material.SetTexture("_MainTex",
                    background.material.GetTexture("_AlphaTex"));
                background.material.SetTexture("_AlphaTex", null);
                this.m_Garbages.Add(background.material);
            }
        }

        // text
        string[] subEXs = tutorialData.pParams[1].Split(new char[] { '#' },
            System.StringSplitOptions.RemoveEmptyEntries);
        // pParams[1] holds one layout per label, separated by '#', and pParams[2] holds the
        // matching texts, also separated by '#'. Empty pieces are dropped from both, and the text
        // with index i goes to label i.
        string[] contents = tutorialData.pParams[2].Split(new string[] { "#" },
            System.StringSplitOptions.RemoveEmptyEntries);

        // One label is created for each layout piece.
        for (int i = 0; i < subEXs.Length; i++)
        {
            UILabel text;
            // The first four labels use the normal EX template; the fifth and every later one use
            // the assign EX template.
            if (i < 4)
            {
                text = Instantiate(this.m_CachedNormalTextEX) as UILabel;
            }
            else
            {
                text = Instantiate(this.m_CachedAssignTextEX) as UILabel;
            }
            text.transform.parent = this.transform;
            this.m_Garbages.Add(text.gameObject);

            // nPosX ; nPosY ; nSize ; n_Gap
            subs = subEXs[i].Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' },
                System.StringSplitOptions.RemoveEmptyEntries);
            if (subs.Length >= 2)
            {
                text.transform.localPosition = new Vector3(float.Parse(subs[0]), float.Parse(subs[1]),
                    text.transform.localPosition.z);
            }
            if (subs.Length >= 3)
            {
                text.transform.localScale = new Vector3(float.Parse(subs[2]), float.Parse(subs[2]), 1f);
            }
            if (subs.Length >= 4)
            {
                text.m_Gap = new Vector2(text.m_Gap.x, float.Parse(subs[3]));
            }
            // Each label gets the text piece with the same index as its layout piece.
            text.text = contents[i];
        }

        // The handler is installed after all labels exist.
        this.m_ClickFunc = FinishStep;

        yield break;
    }

    // function
    // create mark
    UISprite CreateMark(float x, float y, float w, float h)
    {
        // Places a highlight at local (x, y) with scale (w, h) and a black mark behind it. The
        // returned mark is used by callers to place comments and the finger, and it is never null.
        UISprite mark = Instantiate(this.m_CachedMark) as UISprite;
        mark.transform.parent = this.transform;
        mark.transform.localPosition = new Vector3(x, y, -60f);
        mark.transform.localScale = new Vector3(w, h, 1f);
        this.m_Garbages.Add(mark.gameObject);

        // The black mark is a separate sprite, added to the garbage list like the mark.
        UISprite blackMark = Instantiate(this.m_CachedBlackMark) as UISprite;
        blackMark.transform.parent = this.transform;
        // At z -50 it sits 10 units behind the mark, which is at -60.
        blackMark.transform.localPosition = mark.transform.localPosition + new Vector3(0f, 0f, 10f);
        // 10 units larger in each dimension, so it shows a 5-unit border on every side of the
        // mark.
        blackMark.transform.localScale = mark.transform.localScale + new Vector3(10f, 10f, 0f);
        this.m_Garbages.Add(blackMark.gameObject);

        return mark;
    }
    // create comment
    UISprite CreateComment(float x, float y, string p)
    {
        // label
        UILabel label = Instantiate(this.m_CachedNormalText) as UILabel;
        // Builds a bubble at (x, y) holding the text p, with the adventurer animation and its
        // shadow at the bubble's lower right. Returns the bubble sprite, which callers use for
        // finger placement.
        label.text = p;
        label.transform.parent = this.transform;
        // The label is positioned while its pivot is Center, then switched to Left pivot; the
        // offset of -60 moves it left of the bubble's centre.
        label.pivot = UIWidget.Pivot.Center;
        // The label at z -72 is drawn in front of the bubble at -71.
        label.transform.localPosition = new Vector3(x - 60f, y, -72f);
        label.pivot = UIWidget.Pivot.Left;
        this.m_Garbages.Add(label.gameObject);

        // comment
        UISprite comment = Instantiate(this.m_CachedComment) as UISprite;
        comment.transform.parent = this.transform;
        comment.transform.localPosition = new Vector3(x, y, -71f);
        // The bubble is 180 units wider and 60 units taller than the label's scaled size. A label
        // that measures 300×40 gives a 480×100 bubble.
        comment.transform.localScale = new Vector3(label.transform.localScale.x * label.relativeSize.x + 180,
            label.transform.localScale.y * label.relativeSize.y + 60f, 1f);
        this.m_Garbages.Add(comment.gameObject);

        // adventurer
        UISpriteAnimation adv = Instantiate(this.m_CachedAdventurer) as UISpriteAnimation;
        adv.transform.parent = this.transform;
        // The adventurer sits 90 units in from the bubble's right edge and 30 units up from its
        // bottom edge.
        adv.transform.localPosition = new Vector3(x + comment.transform.localScale.x / 2f - 90f,
            y - comment.transform.localScale.y / 2f + 30f, -72f);
        // A servant value of 1 selects one atlas and frame prefix; every other value selects the
        // other.
        if (GData.PlayerParams.m_cServant == 1)
        {
            adv.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject(
                "Data/mon1018/mon1018").GetComponent<UIAtlas>();
            adv.namePrefix = "1018fight";
        }
        else
        {
            adv.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject(
                "Data/mon1019/mon1019").GetComponent<UIAtlas>();
            adv.namePrefix = "1019fight";
        }
        this.m_Garbages.Add(adv.gameObject);
        // The shadow is one unit behind the adventurer on z and follows its x and y.
        UISprite shadow = Instantiate(this.m_CachedShadow) as UISprite;
        shadow.transform.parent = this.transform;
        shadow.transform.localPosition = adv.transform.localPosition + new Vector3(0f, 0f, 1f);
        this.m_Garbages.Add(shadow.gameObject);

        return comment;
    }
    // find tutorial message
    TutorialMsg FindMsg(string name)
    {
        // Returns the first TutorialMsg under the main panel whose m_pName equals the name, or
        // null. GetComponentsInChildren is called without includeInactive, so inactive objects are
        // not searched.
        foreach (var script in GData.m_MainPanel.GetComponentsInChildren<TutorialMsg>())
        {
            if (script.m_pName == name)
            {
                return script;
            }
        }
        return null;
    }
    // for onclick
    void ResetCollider()
    {
        (this.collider as BoxCollider).center = Vector3.zero;
        (this.collider as BoxCollider).size = new Vector3(2048f, 2048f, 0f);
        // The collider is centred and 2048×2048, so it catches taps across the screen; with all
        // four handlers cleared, those taps do nothing until a step installs new ones.
        this.collider.enabled = true;
        this.m_HoverFunc = null;
        this.m_PressFunc = null;
        this.m_ClickFunc = null;
        this.m_DragFunc = null;
    }
    void SetCamera(bool active, bool enable)
    {
        // The background, battle and foreground camera objects follow the active flag.
        GData.m_CameraBackground.gameObject.SetActive(active);

        // While a BattleWnd is current, the main camera object is switched off whatever the flag
        // is.
        if (MainScreenControll.g_Instance.m_NowWnd is BattleWnd)
        {
            GData.m_CameraMain.gameObject.SetActive(false);
        }
        else
        {
            GData.m_CameraMain.gameObject.SetActive(active);
        }
        GData.m_CameraBattle.gameObject.SetActive(active);
        GData.m_CameraForeground.gameObject.SetActive(active);
        if (MainScreenControll.g_Instance.m_NowWnd is BattleWnd)
        {
            ((BattleWnd)MainScreenControll.g_Instance.m_NowWnd).m_RuneCamera.gameObject.SetActive(active);
        }
        // After the active states, every camera's enabled flag is set to the second argument.
        this.SetCamera(enable);
    }
    void SetCamera(bool enable)
    {
        // Changes only the Camera components' enabled flags; no GameObject is switched on or off
        // here.
        GData.m_CameraBackground.enabled = enable;
        GData.m_CameraMain.enabled = enable;
        GData.m_CameraBattle.enabled = enable;
        GData.m_CameraForeground.enabled = enable;
        if (MainScreenControll.g_Instance.m_NowWnd is BattleWnd)
        {
            ((BattleWnd)MainScreenControll.g_Instance.m_NowWnd).m_RuneCamera.enabled = enable;
        }
    }
    void ClearGarbages()
    {
        // Handles both GameObjects and Material copies, since Destroy accepts any Unity object.
        foreach (var garbage in this.m_Garbages)
        {
            GameObject.Destroy(garbage);
        }
        this.m_Garbages.Clear();
    }

    /// <summary>
    /// Clears the current step's objects, destroys the material copies made in Awake, and turns
    /// every camera back on and enabled before unloading unused assets.
    /// </summary>
    void OnDestroy()
    {
        this.ClearGarbages();
        // These two materials are not in m_Garbages, so they are destroyed here.
        Destroy(this.m_CachedMark.material);
        Destroy(this.m_CachedBlackMark.material);
        // Turns every camera back on and enabled; steps may have left them off or disabled.
        this.SetCamera(true, true);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// NGUI calls OnHover, OnPress, OnClick and OnDrag on the object hit by the input. Each one
    /// forwards to the current step's handler if there is one.
    /// </summary>
    void OnHover(bool isOver)
    {
        if (this.m_HoverFunc != null)
        {
            this.m_HoverFunc(isOver);
        }
    }
    void OnPress(bool isPressed)
    {
        if (this.m_PressFunc != null)
        {
            this.m_PressFunc(isPressed);
        }
    }
    void OnClick()
    {
        if (this.m_ClickFunc != null)
        {
            this.m_ClickFunc();
        }
    }
    void OnDrag(Vector2 delta)
    {
        if (this.m_DragFunc != null)
        {
            this.m_DragFunc(delta);
        }
    }

    /// <summary>
    /// Uses a fresh placeholder object as the parameter when no button is involved.
    /// </summary>
    void FinishStep()
    {
        FinishStep(new object());
    }
    /// <summary>
    /// If the current step names a post message, SendMessage calls the method of that name on this
    /// object with param, and that method decides when to advance. Otherwise the tutorial advances
    /// at once.
    /// </summary>
    void FinishStep(object param)
    {
        // send msg
        if (this.m_Tutorials[this.m_Index].pPostMsg != string.Empty)
        {
            // SendMessage is called with no options, so the named method is expected to exist on
            // this object.
            this.SendMessage(this.m_Tutorials[this.m_Index].pPostMsg, param);
        }
        else
        {
            NextStep();
        }
    }
    /// <summary>
    /// Stops every coroutine on this component, including step animations and waits, then builds
    /// the next step or destroys the window after the last one. Destroying the window runs
    /// OnDestroy and its cleanup.
    /// </summary>
    void NextStep()
    {
        // Also stops coroutines that handlers started on this component, such as
        // SkillOrderSet.ChangeRune. That is why the rune handlers wait until Changing is false
        // before they advance.
        this.StopAllCoroutines();

        // next data
        if (++this.m_Index < this.m_Tutorials.Count)
        {
            // Resets the collider and clears the old step's objects before the new step builds.
            this.UpdateData();
        }
        else
        {
            // destory self
            GameObject.Destroy(this.gameObject);
        }
    }

    // FUNCTION

    // BATTLE & RUNE

    // create battle
    void CreateTutorialBattle()
    {
        // Builds a fixed five-hero battle for the player's type and starts it through
        // MainTask.M2C_CreateBattle, then moves on in the same call. The request uses point 100
        // and seed 0.
        M2C_CreateTutorialBattle send = new M2C_CreateTutorialBattle();
        send.point = 100;
        send.seed = 0;

        // The first hero's id is 1000 plus the player type.
        uint typeID = (uint)(1000 + GData.PlayerParams.m_cType);
        uint eletty1 = 0;
        uint skillListenID = 0;
        uint heroID4 = 0;
        // Each player type picks three more ids; type 3 and any unknown type share the last
        // branch. For type 2 the heroes are 1002, 101, 3008, 3008 and 1008.
        switch(GData.PlayerParams.m_cType)
        {
            case 1:
                eletty1 = 100;
                skillListenID = 3007;
                heroID4 = 1019;
                break;
            case 2:
                eletty1 = 101;
                skillListenID = 3008;
                heroID4 = 1008;
                break;
            case 3:
            default:
                eletty1 = 102;
                skillListenID = 3004;
                heroID4 = 1006;
                break;
        }

        // skillListenID is used for two of the five slots.
        send.heros = new DB_HERO_DATA[5] {
            DB_HERO_DATA.CreateHero(typeID, 1, 0),
                DB_HERO_DATA.CreateHero(eletty1, 1, 0),
                DB_HERO_DATA.CreateHero(skillListenID, 1, 0),
                DB_HERO_DATA.CreateHero(skillListenID, 1, 0),
                DB_HERO_DATA.CreateHero(heroID4, 1, 0)};
        // The camera objects are switched on but left disabled; WaitRound and WaitWin later enable
        // the rune camera.
        this.SetCamera(true, false);
        MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
        mainTask.M2C_CreateBattle(send);
        // The tutorial does not wait for the battle here; a later step such as WaitBattleEffect
        // does.
        this.NextStep();
        
    }
    // wait switching
    IEnumerator WaitSwitching()
    {
        // Advances once the Switching transition is gone.
        while (Switching.g_Instance != null)
        {
            yield return null;
        }
        this.NextStep();
    }
    // wait battle effect
    IEnumerator WaitBattleEffect()
    {
        // Leaves the full-screen collider with no handlers while the battle settles.
        this.ResetCollider();
        BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;

        // Waits until no rune is being eliminated, changed or flying, no adventurer is casting,
        // and the battle window shows no warning or effect.
        while (SkillOrderSet.Eliminating || SkillOrderSet.Changing || SkillOrderSet.RuneFlying || AdventurerControll.Casting
            || NowWnd.m_Warning != null || NowWnd.HasEffect())
        {
            yield return null;
        }

        // Sets the colour of every rune icon back to white before advancing.
        int num = 0;
        while (num < SkillOrderSet.g_Runes.Length)
        {
            SkillOrderSet.g_Runes[num].m_Icon.color = Color.white;
            num++;
        }

        this.NextStep();
    }
    // rune check
    void CheckEliminateRune111100000000(object param)
    {
        // Drop handler for the assign-drag step. It accepts only when the linked rune order equals
        // this handler's fixed value and RaycastLastRune succeeds. It then sends the release that
        // the drag step held back and advances. A rejected drop resets the link and stays on the
        // same step.
        if (SkillOrderSet.GetCurrentRuneOrder() == 3840 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            // The drag handlers remain installed, so the player can try the link again.
            SkillOrderSet.ResetLinkRune();
        }
    }
    void CheckEliminateRune000100010001(object param)
    {
        // Same check as the handler above, against a different fixed order value.
        if (SkillOrderSet.GetCurrentRuneOrder() == 273 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            SkillOrderSet.ResetLinkRune();
        }
    }
    void CheckEliminateRune011000100010(object param)
    {
        // Same check as the first handler, with its own order value.
        if (SkillOrderSet.GetCurrentRuneOrder() == 1570 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            SkillOrderSet.ResetLinkRune();
        }
    }
    void CheckEliminateRune111111111111(object param)
    {
        // Same check as the first handler, with its own order value.
        if (SkillOrderSet.GetCurrentRuneOrder() == 4095 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            SkillOrderSet.ResetLinkRune();
        }
    }
    void CheckEliminateRune000010001000(object param)
    {
        // Same check as the first handler, with its own order value.
        if (SkillOrderSet.GetCurrentRuneOrder() == 136 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            SkillOrderSet.ResetLinkRune();
        }
    }
    void CheckEliminateRune000100010000(object param)
    {
        // Same check as the first handler, with its own order value.
        if (SkillOrderSet.GetCurrentRuneOrder() == 272 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            SkillOrderSet.ResetLinkRune();
        }
    }
    void CheckEliminateRune111100110101(object param)
    {
        // Same check as the first handler, with its own order value.
        if (SkillOrderSet.GetCurrentRuneOrder() == 3893 && SkillOrderSet.RaycastLastRune())
        {
            (param as TutorialMsg).gameObject.SendMessage(
                "OnPress", false, SendMessageOptions.DontRequireReceiver);
            this.NextStep();
        }
        else
        {
            SkillOrderSet.ResetLinkRune();
        }
    }
    // cast magic
    void CastMagic(object param)
    {
        (param as TutorialMsg).gameObject.SendMessage("OnCast", SendMessageOptions.DontRequireReceiver);
        // The step's element receives OnCast, and the tutorial moves on without waiting for the
        // cast.
        this.NextStep();
    }
    // bonus link
    IEnumerator BonusLink()
    {
        // Requires the current window to be a BattleWnd; the cast throws otherwise.
        BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;

        int type = NowWnd.m_CreateBattle.heros[0].type;

        NowWnd.m_BonusLink.gameObject.SetActive(true);
        // Passes the first hero's type and (type % 3) + 1. Type 2 gives {2, 3}, and type 3 wraps
        // to {3, 1}.
        NowWnd.m_BonusLink.SetData(new uint[] { (uint)type, (uint)(type % 3 + 1) });
        while (NowWnd.m_BonusLink.Running)
        {
            yield return null;
        }
        this.NextStep();
    }
    // keep limit
    void KeepLimit()
    {
        // Stops the first adventurer's limit effect from being cancelled and pauses it; WaitRound
        // resumes it.
        BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;

        EffectLimit effect = NowWnd.m_Adventurers[0].GetComponent<EffectLimit>();
        // Set before Pause so the paused effect cannot be cancelled while the tutorial explains
        // it.
        effect.m_CanCancelLimit = false;
        effect.Pause();

        this.NextStep();
    }
    // wait round
    IEnumerator WaitRound()
    {
        // Removes the tutorial visuals and disables the collider so taps reach the battle, then
        // advances when the battle round number changes.
        this.ClearGarbages();

        // prework
        this.collider.enabled = false;
        BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;
        // SetCamera(true, false) left the rune camera disabled, so it is enabled here so the
        // player can act.
        NowWnd.m_RuneCamera.enabled = true;
        EffectLimit effect = NowWnd.m_Adventurers[0].GetComponent<EffectLimit>();
        // Resumes the effect that KeepLimit paused.
        effect.Resume();

        // The round number is recorded before the loop, and any change to it ends the wait.
        int NowRound = NowWnd.m_BattleAI.m_Round;
        while (NowWnd.m_BattleAI.m_Round == NowRound)
        {
            yield return null;
        }

        // Refreshes the bonus link with the battle AI's data for the new round.
        NowWnd.m_BonusLink.SetData(NowWnd.m_BattleAI.GetBonusLink());

        this.NextStep();
    }
    // shield set
    void ShieldSet()
    {
        // Records a code for each of the battle window's first shields in m_Shields: 1 for sprite
        // "0336", 2 for "0337", and 3 for any other sprite. With no battle window, nothing is
        // written, but the step still advances.
        BattleWnd NowWnd = MainScreenControll.g_Instance.m_NowWnd as BattleWnd;
        if (NowWnd != null)
        {
            // Only indexes that exist in both arrays are written; entries beyond NowWnd.m_Shields
            // keep their previous value.
            for (int i = 0; i < this.m_Shields.Length; i++)
            {
                if (i < NowWnd.m_Shields.Length)
                {
                    if (NowWnd.m_Shields[i].spriteName == "0336")
                    {
                        this.m_Shields[i] = 1;
                    }
                    else if (NowWnd.m_Shields[i].spriteName == "0337")
                    {
                        this.m_Shields[i] = 2;
                    }
                    else
                    {
                        this.m_Shields[i] = 3;
                    }
                }
            }
        }

        this.NextStep();
    }
    /// <summary>
    /// Starts with length 1 and all zeros. ChangeRuneGray3 does nothing unless ShieldSet has stored
    /// a code from 1 to 3 in entry 0.
    /// </summary>
    public int[] m_Shields = new int[1];
    // change system rune to gray3
    IEnumerator ChangeRuneGray3()
    {
        // Sets rune slots 4 and 8 to the stored shield code, plays the change animation for those
        // two slots, and tags one rune as "Rune_5" for a later step to find.
        BattleWnd NowWnd = MainScreenControll.g_Instance.m_NowWnd as BattleWnd;
        // A shield code outside 1–3, or no battle window, skips straight to the next step.
        if (NowWnd != null && m_Shields[0] > 0 && m_Shields[0] < 4)
        {
            // msg
            foreach (var Rune in SkillOrderSet.g_Runes)
            {
                // The rune is matched by its exact local x and y; z is taken from the rune itself
                // so that only the x and y have to match.
                if (Rune.transform.localPosition == new Vector3(-390, 90, Rune.transform.localPosition.z))
                {
                    // The tag uses the rune camera so that FindMsg and the mark can locate this
                    // rune.
                    TutorialMsg TMsg = Rune.gameObject.AddComponent<TutorialMsg>();
                    TMsg.m_pName = "Rune_5";
                    TMsg.m_Camera = NowWnd.m_RuneCamera;
                }
            }

            // The battle AI's state is updated first, so that it agrees with what the animation
            // shows.
            NowWnd.m_BattleAI.m_Runes[4] = this.m_Shields[0];
            NowWnd.m_BattleAI.m_Runes[8] = this.m_Shields[0];
            // Runes holds the new value for every slot, but only the listed targets change;
            // multiply is 100 for every slot.
            BattleAI.RuneResult Passon = new BattleAI.RuneResult();
            Passon.runes = new int[12];
            Passon.runes[0] = 0;
            Passon.runes[1] = 0;
            Passon.runes[2] = 0;
            Passon.runes[3] = 0;
            Passon.runes[4] = this.m_Shields[0];
            Passon.runes[5] = 0;
            Passon.runes[6] = 0;
            Passon.runes[7] = 0;
            Passon.runes[8] = this.m_Shields[0];
            Passon.runes[9] = 0;
            Passon.runes[10] = 0;
            Passon.runes[11] = 0;
            // Slots 4 and 8 are the only ones that change.
            Passon.targets = new List<int>();
            Passon.targets.Add(4);
            Passon.targets.Add(8);
            Passon.multiply = new int[12];
            Passon.multiply[0] = 100;
            Passon.multiply[1] = 100;
            Passon.multiply[2] = 100;
            Passon.multiply[3] = 100;
            Passon.multiply[4] = 100;
            Passon.multiply[5] = 100;
            Passon.multiply[6] = 100;
            Passon.multiply[7] = 100;
            Passon.multiply[8] = 100;
            Passon.multiply[9] = 100;
            Passon.multiply[10] = 100;
            Passon.multiply[11] = 100;
            // The change runs as a coroutine on this component, so NextStep would stop it; the
            // loop below waits for it to finish first.
            this.StartCoroutine(SkillOrderSet.ChangeRune(Passon, 0));

            // Advances only once SkillOrderSet reports the change is over.
            while (SkillOrderSet.Changing)
            {
                yield return null;
            }
        }

        this.NextStep();
    }
    // change system rune to gray
    IEnumerator ChangeRuneGray()
    {
        // Same pattern as ChangeRuneGray3, but slots 3 and 7 always become 6 and the rune tagged
        // is "Rune_2".
        BattleWnd NowWnd = MainScreenControll.g_Instance.m_NowWnd as BattleWnd;
        if (NowWnd != null)
        {
            // msg
            foreach (var Rune in SkillOrderSet.g_Runes)
            {
                // The rune is matched by its exact local x and y.
                if (Rune.transform.localPosition == new Vector3(390, -135, Rune.transform.localPosition.z))
                {
                    TutorialMsg TMsg = Rune.gameObject.AddComponent<TutorialMsg>();
                    TMsg.m_pName = "Rune_2";
                    TMsg.m_Camera = NowWnd.m_RuneCamera;
                }
            }

            // AI state is changed before the animation, as in the other rune changers.
            NowWnd.m_BattleAI.m_Runes[3] = 6;
            NowWnd.m_BattleAI.m_Runes[7] = 6;
            BattleAI.RuneResult Passon = new BattleAI.RuneResult();
            Passon.runes = new int[12];
            Passon.runes[0] = 0;
            Passon.runes[1] = 0;
            Passon.runes[2] = 0;
            Passon.runes[3] = 6;
            Passon.runes[4] = 0;
            Passon.runes[5] = 0;
            Passon.runes[6] = 0;
            Passon.runes[7] = 6;
            Passon.runes[8] = 0;
            Passon.runes[9] = 0;
            Passon.runes[10] = 0;
            Passon.runes[11] = 0;
            Passon.targets = new List<int>();
            Passon.targets.Add(3);
            Passon.targets.Add(7);
            Passon.multiply = new int[12];
            Passon.multiply[0] = 100;
            Passon.multiply[1] = 100;
            Passon.multiply[2] = 100;
            Passon.multiply[3] = 100;
            Passon.multiply[4] = 100;
            Passon.multiply[5] = 100;
            Passon.multiply[6] = 100;
            Passon.multiply[7] = 100;
            Passon.multiply[8] = 100;
            Passon.multiply[9] = 100;
            Passon.multiply[10] = 100;
            Passon.multiply[11] = 100;
            // Has to finish before NextStep stops this component's coroutines.
            this.StartCoroutine(SkillOrderSet.ChangeRune(Passon, 0));

            while (SkillOrderSet.Changing)
            {
                yield return null;
            }
        }

        this.NextStep();
    }
    // change system rune to gray2
    IEnumerator  ChangeRuneGray2()
    {
        // Replaces the whole board with a fixed layout, animates all twelve slots, and tags one
        // rune as "Rune_4".
        BattleWnd NowWnd = MainScreenControll.g_Instance.m_NowWnd as BattleWnd;
        if (NowWnd != null)
        {
            // msg
            foreach (var Rune in SkillOrderSet.g_Runes)
            {
                // The rune is matched by its exact local x and y.
                if (Rune.transform.localPosition == new Vector3(130, -360, Rune.transform.localPosition.z))
                {
                    TutorialMsg TMsg = Rune.gameObject.AddComponent<TutorialMsg>();
                    TMsg.m_pName = "Rune_4";
                    TMsg.m_Camera = NowWnd.m_RuneCamera;
                }
            }

            // state
            NowWnd.m_BattleAI.m_Runes[0] = 5;
            // Each of the twelve slots gets its value here and again in the RuneResult below, and
            // the two lists have to match.
            NowWnd.m_BattleAI.m_Runes[1] = 4;
            NowWnd.m_BattleAI.m_Runes[2] = 5;
            NowWnd.m_BattleAI.m_Runes[3] = 4;
            NowWnd.m_BattleAI.m_Runes[4] = 1;
            NowWnd.m_BattleAI.m_Runes[5] = 5;
            NowWnd.m_BattleAI.m_Runes[6] = 4;
            NowWnd.m_BattleAI.m_Runes[7] = 4;
            NowWnd.m_BattleAI.m_Runes[8] = 1;
            NowWnd.m_BattleAI.m_Runes[9] = 5;
            NowWnd.m_BattleAI.m_Runes[10] = 1;
            NowWnd.m_BattleAI.m_Runes[11] = 1;
            BattleAI.RuneResult Passon = new BattleAI.RuneResult();
            Passon.runes = new int[12];
            Passon.runes[0] = 5;
            Passon.runes[1] = 4;
            Passon.runes[2] = 5;
            Passon.runes[3] = 4;
            Passon.runes[4] = 1;
            Passon.runes[5] = 5;
            Passon.runes[6] = 4;
            Passon.runes[7] = 4;
            Passon.runes[8] = 1;
            Passon.runes[9] = 5;
            Passon.runes[10] = 1;
            Passon.runes[11] = 1;
            // Lists every slot from 0 to 11 as a target, so the whole board animates.
            Passon.targets = new List<int>();
            Passon.targets.Add(0);
            Passon.targets.Add(1);
            Passon.targets.Add(2);
            Passon.targets.Add(3);
            Passon.targets.Add(4);
            Passon.targets.Add(5);
            Passon.targets.Add(6);
            Passon.targets.Add(7);
            Passon.targets.Add(8);
            Passon.targets.Add(9);
            Passon.targets.Add(10);
            Passon.targets.Add(11);
            Passon.multiply = new int[12];
            Passon.multiply[0] = 100;
            Passon.multiply[1] = 100;
            Passon.multiply[2] = 100;
            Passon.multiply[3] = 100;
            Passon.multiply[4] = 100;
            Passon.multiply[5] = 100;
            Passon.multiply[6] = 100;
            Passon.multiply[7] = 100;
            Passon.multiply[8] = 100;
            Passon.multiply[9] = 100;
            Passon.multiply[10] = 100;
            Passon.multiply[11] = 100;
            // As in the other rune changers, the loop below waits for this to finish before
            // advancing.
            this.StartCoroutine(SkillOrderSet.ChangeRune(Passon, 0));

            while (SkillOrderSet.Changing)
            {
                yield return null;
            }
        }

        this.NextStep();
    }
    // wait win
    IEnumerator WaitWin()
    {
        // Like WaitRound, it hands input to the battle; it advances once the battle AI reports any
        // winner.
        this.ClearGarbages();

        // prework
        this.collider.enabled = false;
        // Requires the current window to be a BattleWnd.
        BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;
        // Enabled because the earlier SetCamera(true, false) left it disabled.
        NowWnd.m_RuneCamera.enabled = true;

        // Polls every frame until GetWinnder returns anything other than NONE.
        while (NowWnd.m_BattleAI.GetWinnder() == BattleAI.Winner.NONE)
        {
            yield return null;
        }

        this.NextStep();
    }
    // win
    void Win()
    {
        // Submits the first battle's result locally. If the battle window is gone or its result
        // button is not enabled yet, it returns without advancing, and the next tap calls it
        // again.
        if (!(MainScreenControll.g_Instance.m_NowWnd is BattleWnd))
        {
            return;
        }
        BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;

        // The win screen must be ready to take the tap.
        if (!NowWnd.m_LoseWinBGButton.enabled)
        {
            return;
        }

        // The heroes in team 0 slots 3 and 4 are reported as drops, if those slots hold known
        // heroes.
        DB_HERO_DATA hero3 = null;
        DB_HERO_DATA hero4 = null;
        List<int> drops = new List<int>();
        // A slot whose id is not in m_Heros adds nothing to the drop list.
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)], out hero3))
        {
            drops.Add((int)hero3.heroID);
        }
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)], out hero4))
        {
            drops.Add((int)hero4.heroID);
        }

        // Money and experience come from point data 100, the point the first battle was created
        // with.
        _POINTDATA_ vestigesData = _GAMEDATA_<uint, _POINTDATA_>.GetData(100);

        M2C_BattleResult send = new M2C_BattleResult();
        send.point = vestigesData.id;
        send.money = vestigesData.nMoney();
        send.exp = vestigesData.nExp();
        send.Friend = null;
        send.drop_items = drops.ToArray();
        send.uPec = new uint[0];
        send.resources = GData.PlayerParams.GetResources();
        send.map = null;
        send.point_record = null;

        // The result goes to MainTask.M2C_BattleResult directly instead of being sent as a packet.
        MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
        mainTask.M2C_BattleResult(send);

        // Advances in the same call as the result is submitted.
        this.NextStep();
    }
    // calculation
    void Calculation()
    {
        // Taps through the calculation window. While a level-up is shown before m_BulinBulin2 is
        // active it does nothing; at m_nStep 5 it also does nothing; below 6 it sends a press; at
        // 6 and above, or with no window, it advances.
        if (CalculationWnd.g_Instance != null)
        {
            // The player stays on this step until m_BulinBulin2 is active.
            if (CalculationWnd.g_Instance.m_LeveUp.gameObject.activeInHierarchy
                && !CalculationWnd.g_Instance.m_BulinBulin2.activeSelf)
            {
                return;
            }
            // At step 5 the tap has no effect.
            if (CalculationWnd.g_Instance.m_nStep != 5)
            {
                // A step below 6 other than 5 sends a press to the calculation window, which moves
                // it along; the tutorial itself stays on this step.
                if (CalculationWnd.g_Instance.m_nStep < 6)
                {
                    CalculationWnd.g_Instance.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    this.NextStep();
                }
            }
        }
        else
        {
            // With no calculation window, the tutorial simply moves on.
            this.NextStep();
        }
    }
    // calculation end
    IEnumerator CalculationEnd()
    {
        // If a calculation window is open, it is torn down behind a transition: it is destroyed,
        // NowWnd is cleared, unused assets are unloaded and a garbage collection runs.
        if (CalculationWnd.g_Instance != null)
        {
            Switching.CreateSwitching();
            Destroy(CalculationWnd.g_Instance.gameObject);
            MainScreenControll.g_Instance.m_NowWnd = null;
            MainScreenControll.g_Instance.m_bNeedUnloadAssets = false;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        // The collider is disabled after the reset so the player can use the hero screen directly.
        this.ResetCollider();
        this.ClearGarbages();

        // prework
        this.collider.enabled = false;

        // Opens the hero screen, then waits until no dialog window remains before advancing.
        MainScreenControll.g_Instance.HeroOnClick();

        // Advances only once no dialog window is left.
        while (DialogWnd.g_Instance != null)
        {
            yield return null;
        }

        this.NextStep();
    }
    // organize
    IEnumerator Organize(object param)
    {
        // Works only on the hero window; elsewhere it ends without advancing, and the step waits
        // for another tap.
        if (!(MainScreenControll.g_Instance.m_NowWnd is HeroWndControl))
        {
            yield break;
        }

        // Removes the first hero that IsTutorialDraw reports and stops; any later ones stay.
        for (int i = 0; i < GData.PlayerParams.m_Heros.Count; i++)
        {
            if (GData.PlayerParams.m_Heros.Values[i].IsTutorialDraw())
            {
                GData.PlayerParams.m_Heros.Remove(GData.PlayerParams.m_Heros.Values[i].uniqID);
                break;
            }
        }

        // Team slots 3 and 4 are emptied while the organize screen opens and restored once it is
        // current.
        long team3 = GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)];
        long team4 = GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)];
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)] = 0;
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = 0;
        this.ResetCollider();
        this.ClearGarbages();
        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Waits until the organize window has become the current window.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeControl))
        {
            yield return null;
        }
        // The saved ids are written back once the organize window is current.
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)] = team3;
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = team4;
        this.NextStep();
        yield break;
    }
    // organize hero 3 click
    IEnumerator Organize_Hero3Click(object param)
    {
        // Works only on the organize window; elsewhere it ends without advancing.
        if (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeControl))
        {
            yield break;
        }

        // Heroes in slots 3 and 4 are moved to team position 0 and their slots cleared before the
        // select screen opens; both are seated again afterwards.
        DB_HERO_DATA hero3 = null;
        DB_HERO_DATA hero4 = null;
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)], out hero3))
        {
            hero3.SetTeamPos(0, 0);
        }
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)], out hero4))
        {
            hero4.SetTeamPos(0, 0);
        }
        // The slots are cleared whether or not a hero was found in them.
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)] = 0;
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = 0;

        this.ResetCollider();
        this.ClearGarbages();
        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Waits until the select window has become the current window.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeSelect))
        {
            yield return null;
        }
        // Only slot 3's entry is tagged "OrganizeHeroClick"; clearing its m_PressFunc leaves its
        // own press handling out.
        if (hero3 != null)
        {
            var heroSets = ((HeroOrganizeSelect)MainScreenControll.g_Instance.m_NowWnd).m_SelectHeroCommonList.GetComponentsInChildren<HeroSet>();
            for (int i = 0; i < heroSets.Length; i++)
            {
                if (heroSets[i].m_HeroData != hero3)
                {
                    continue;
                }
                // The next assign-click step finds this entry by the tag name.
                heroSets[i].gameObject.AddComponent<TutorialMsg>().m_pName = "OrganizeHeroClick";
                heroSets[i].m_PressFunc = null;
                break;
            }

            // Slot 3 gets hero3 back only after the select screen has been built.
            hero3.SetTeamPos(0, 3);
            GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 3)] = hero3.uniqID;
        }
        // Slot 4 is restored as well, without tagging any entry for it.
        if (hero4 != null)
        {
            hero4.SetTeamPos(0, 4);
            GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = hero4.uniqID;
        }

        this.NextStep();
        yield break;
    }
    // select hero back3
    IEnumerator SelectHeroBack3()
    {
        // Works only on the select window; elsewhere it ends without advancing.
        if (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeSelect))
        {
            yield break;
        }

        this.ResetCollider();
        this.ClearGarbages();
        // Slot 4 stays empty while SelectHeroRespons returns to the organize window and is
        // restored once that window is current.
        long team4 = GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)];
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = 0;
        ((HeroOrganizeSelect)MainScreenControll.g_Instance.m_NowWnd).SelectHeroRespons();
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeControl))
        {
            yield return null;
        }
        // Slot 4 gets its saved id back once the organize window is current.
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = team4;
        this.NextStep();

        yield break;
    }
    IEnumerator Organize_Hero4Click(object param)
    {
        // Same as Organize_Hero3Click, but only slot 4 is unseated, tagged and seated again.
        if (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeControl))
        {
            yield break;
        }

        DB_HERO_DATA hero4 = null;
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)], out hero4))
        {
            hero4.SetTeamPos(0, 0);
        }
        // The slot is cleared whether or not a hero was found.
        GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = 0;

        this.ResetCollider();
        this.ClearGarbages();
        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Waits until the select window has become the current window.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeSelect))
        {
            yield return null;
        }
        // The tagged entry is the one whose hero data is hero4.
        if (hero4 != null)
        {
            var heroSets = ((HeroOrganizeSelect)MainScreenControll.g_Instance.m_NowWnd).m_SelectHeroCommonList.GetComponentsInChildren<HeroSet>();
            for (int i = 0; i < heroSets.Length; i++)
            {
                if (heroSets[i].m_HeroData != hero4)
                {
                    continue;
                }
                heroSets[i].gameObject.AddComponent<TutorialMsg>().m_pName = "OrganizeHeroClick";
                heroSets[i].m_PressFunc = null;
                break;
            }

            hero4.SetTeamPos(0, 4);
            GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 4)] = hero4.uniqID;
        }

        this.NextStep();
        yield break;
    }
    // select hero back
    IEnumerator SelectHeroBack4()
    {
        // Returns to the organize window; unlike SelectHeroBack3, no team slot is touched.
        if (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeSelect))
        {
            yield break;
        }

        this.ResetCollider();
        this.ClearGarbages();
        ((HeroOrganizeSelect)MainScreenControll.g_Instance.m_NowWnd).SelectHeroRespons();
        // Waits until the organize window is current again before advancing.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroOrganizeControl))
        {
            yield return null;
        }
        this.NextStep();

        yield break;
    }
    // create switching
    IEnumerator CreateSwitching()
    {
        // Starts a transition unless one is already playing, then waits until it has ended.
        if (Switching.g_Instance == null)
        {
            Switching.CreateSwitching();
        }
        this.ClearGarbages();

        // Switches every camera object on but leaves the cameras disabled while the transition
        // plays.
        this.SetCamera(true, false);

        // Polls every frame until no Switching instance remains.
        while (Switching.g_Instance != null)
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    // main story
    IEnumerator MainStory(object param)
    {
        // Works only on the main page. Entry 101 is removed from the player's map before the
        // button is clicked, and the step advances once the main page is no longer current.
        if (!(MainScreenControll.g_Instance.m_NowWnd is MainPageWndControl))
        {
            yield break;
        }
        this.ResetCollider();
        this.ClearGarbages();
        // point holds TryGetValue's output and is never read.
        uint point = 0u;
        if (GData.PlayerParams.m_Map.TryGetValue(101u, out point))
        {
            GData.PlayerParams.m_Map.Remove(101u);
        }

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Any window other than the main page ends the wait.
        while (MainScreenControll.g_Instance.m_NowWnd is MainPageWndControl)
        {
            yield return null;
        }

        this.NextStep();

        yield break;
    }
    // vestigesmap 1
    IEnumerator VestigesMap1(object param)
    {
        // Clicks the step's button with map entry 101 removed. If the map window is current
        // afterwards, it waits for the next window and tags that window's first point button
        // "VestigesPoint".
        this.ResetCollider();
        this.ClearGarbages();
        // The same removal as in MainStory.
        uint point = 0u;
        if (GData.PlayerParams.m_Map.TryGetValue(101u, out point))
        {
            GData.PlayerParams.m_Map.Remove(101u);
        }

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // If the click did not leave the map window current, the coroutine ends without advancing.
        if (!(MainScreenControll.g_Instance.m_NowWnd is VestigesMapControll))
        {
            yield break;
        }
        // Whatever window replaces the map is cast to VestigesPointControll below, which throws if
        // it is a different type.
        while (MainScreenControll.g_Instance.m_NowWnd is VestigesMapControll)
        {
            yield return null;
        }

        // Passing true includes inactive PointSets, so the first point is found even if it is
        // hidden.
        PointSet[] pointsets = ((VestigesPointControll)MainScreenControll.g_Instance.m_NowWnd).GetComponentsInChildren<PointSet>(true);
        if (pointsets.Length > 0)
        {
            // The next assign-click step finds this button by the tag name.
            TutorialMsg msg = pointsets[0].m_ButtonMessage.gameObject.AddComponent<TutorialMsg>();
            msg.m_pName = "VestigesPoint";
        }

        this.NextStep();
        yield break;
    }
    // vestigesmap point
    IEnumerator VestigesPoint(object param)
    {
        // Clicks the step's button and advances once the point window stops being current. If the
        // point window is not current right after the click, it ends without advancing.
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Checked right after the click, before the wait.
        if (!(MainScreenControll.g_Instance.m_NowWnd is VestigesPointControll))
        {
            yield break;
        }
        while (MainScreenControll.g_Instance.m_NowWnd is VestigesPointControll)
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    // mate
    IEnumerator Mate(object param)
    {
        // Same pattern as VestigesPoint, for the mate selection window.
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Checked right after the click, before the wait.
        if (!(MainScreenControll.g_Instance.m_NowWnd is MateSelectControl))
        {
            yield break;
        }
        while (MainScreenControll.g_Instance.m_NowWnd is MateSelectControl)
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    // create tutorial battle
    IEnumerator CreateTutorialBattle2()
    {
        // Starts the second scripted battle from the current team and the chosen mate, then waits
        // for the outcome.
        M2C_CreateTutorialBattle2 send = new M2C_CreateTutorialBattle2();
        send.point = 101;
        // Uses a random seed, unlike the first battle's seed of 0.
        send.seed = Utility.GetRandomInt();

        // Every hero with a non-zero team 0 position is included.
        List<DB_HERO_DATA> list = new List<DB_HERO_DATA>();
        foreach (var hero in GData.PlayerParams.m_Heros.Values)
        {
            if (hero.GetTeamPos(0) != 0)
            {
                list.Add(hero);
            }
        }
        // The mate is added only when the team selection window is current and has one.
        if (MainScreenControll.g_Instance.m_NowWnd is TeamSelectControl)
        {
            TeamSelectControl NowWnd = (TeamSelectControl)MainScreenControll.g_Instance.m_NowWnd;
            if (NowWnd.m_MateHero != null)
            {
                list.Add(NowWnd.m_MateHero);
            }
        }
        send.heros = list.ToArray();
        // The collider is turned off and the cameras fully enabled, so the battle takes input
        // directly.
        this.ResetCollider();
        this.ClearGarbages();
        // The collider is disabled after the reset, so the battle gets every tap.
        this.collider.enabled = false;
        // Both the objects and the Camera components are switched on for the battle.
        this.SetCamera(true, true);
        MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
        mainTask.M2C_CreateBattle(send);
        // Requires M2C_CreateBattle to have made a BattleWnd the current window during the call;
        // the cast throws otherwise.
        BattleWnd NowWnd2 = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;
        // Hides the battle's exit menu.
        NowWnd2.m_MenuExit.SetActive(false);
        // Waits for a winner, for effects to finish and for the win screen to take its tap: between
        // two waves the winner reads as won while no effect plays. The cast after || assumes the
        // battle window is still current.
        while ((MainScreenControll.g_Instance.m_NowWnd is BattleWnd
            && ((BattleWnd)MainScreenControll.g_Instance.m_NowWnd).m_BattleAI.GetWinnder() == BattleAI.Winner.NONE)
            || ((BattleWnd)MainScreenControll.g_Instance.m_NowWnd).HasEffect() || !NowWnd2.m_LoseWinBGButton.enabled)
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    // win
    IEnumerator Win2()
    {
        // The loop runs at most once and works as an if with early exits. The result is submitted
        // only while a battle window with an enabled result button is current.
        while (MainScreenControll.g_Instance.m_NowWnd is BattleWnd)
        {
            BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;
            // Until the result button is enabled, the reward code is skipped and only the dialog
            // wait runs.
            if (!NowWnd.m_LoseWinBGButton.enabled)
            {
                break;
            }
            this.ResetCollider();
            this.ClearGarbages();
            this.collider.enabled = false;
            // The two battle drops become local heroes with unique ids 1 and 2; IntoFood and
            // CombineHero later use these ids as combine foods.
            DB_HERO_DATA hero1 = DB_HERO_DATA.CreateHero(NowWnd.m_BattleAI.m_Drops[0].herodata.id, NowWnd.m_BattleAI.m_Drops[0].rank, 0);
            hero1.uniqID = 1;
            GData.PlayerParams.m_Heros.Add(hero1.uniqID, hero1);
            DB_HERO_DATA hero2 = DB_HERO_DATA.CreateHero(NowWnd.m_BattleAI.m_Drops[1].herodata.id, NowWnd.m_BattleAI.m_Drops[1].rank, 0);
            hero2.uniqID = 2;
            GData.PlayerParams.m_Heros.Add(hero2.uniqID, hero2);

            _POINTDATA_ vestigesData = _GAMEDATA_<uint, _POINTDATA_>.GetData(101);
            // Money, experience and level are updated locally from point data 101.
            GData.PlayerParams.m_lMoney += vestigesData.nMoney();
            GData.PlayerParams.m_lExp += vestigesData.nExp();
            GData.PlayerParams.m_cLevel = _EXPDATA_.g_PlayerExp.FindLevel(GData.PlayerParams.m_lExp);

            // Submitted through MainTask.M2C_BattleResult. Map entry 101 and both drop hero ids
            // are included.
            M2C_BattleResult send = new M2C_BattleResult();
            send.point = vestigesData.id;
            send.money = vestigesData.nMoney();
            send.exp = vestigesData.nExp();
            send.Friend = null;
            send.drop_heros = new long[0];
            send.drop_items = new int[] { (int)hero1.heroID, (int)hero2.heroID };
            send.uPec = new uint[0];
            send.resources = GData.PlayerParams.GetResources();
            send.map = new uint[] { 101 };
            send.point_record = null;

            MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
            mainTask.M2C_BattleResult(send);
            break;
        }
        // Advances only after every dialog window has closed.
        while (DialogWnd.g_Instance != null)
        {
            yield return null;
        }
        this.NextStep();
        yield break;
    }
    IEnumerator HeroBtn(object param)
    {
        // Clicks the step's button and advances once the hero window is current and
        // MainScreenControll.g_Lock is false.
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // Both conditions are checked on every frame.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroWndControl)
            || MainScreenControll.g_Lock)
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    IEnumerator Combine(object param)
    {
        // Waits for the hero window, clicks into the combine window and tags the hero at team 0
        // position 1 as "CombineHeroClick".
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroWndControl))
        {
            yield return null;
        }

        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineControl))
        {
            yield return null;
        }
        // HeroSets without hero data are skipped.
        HeroSet[] Heros = ((HeroCombineControl)MainScreenControll.g_Instance.m_NowWnd).GetComponentsInChildren<HeroSet>();
        foreach (var heroset in Heros)
        {
            if (heroset.m_HeroData == null)
            {
                continue;
            }
            // Only the first match is tagged, and its m_PressFunc is cleared.
            if (heroset.m_HeroData.GetTeamPos(0) == 1)
            {
                heroset.gameObject.AddComponent<TutorialMsg>().m_pName = "CombineHeroClick";
                heroset.m_PressFunc = null;
                break;
            }
        }

        this.NextStep();
        yield break;
    }
    IEnumerator CombineHeroClick(object param)
    {
        // Selects the team 0 slot 1 hero in the combine window and waits for the combine main
        // window.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineControl))
        {
            yield return null;
        }

        this.ResetCollider();
        this.ClearGarbages();

        HeroCombineControl NowWnd = (HeroCombineControl)MainScreenControll.g_Instance.m_NowWnd;
        DB_HERO_DATA leader;
        // IntoCombine is sent only if the slot's id is a known hero.
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 1)], out leader))
        {
            NowWnd.SendMessage("IntoCombine", leader, SendMessageOptions.DontRequireReceiver);
        }
        // The static selection is assigned even when the lookup failed and leader is null.
        HeroCombineControl.m_SelectHero = leader;

        // Waits until the combine main window is current.
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineMain))
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    IEnumerator IntoFood(object param)
    {
        // Clicks the step's button, then in the select window tags hero 1 as "FoodHeroClick1" and
        // hero 2 as "FoodHeroClick2".
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineSelect))
        {
            yield return null;
        }
        // Entries without hero data are skipped.
        HeroSet[] Heros = ((HeroCombineSelect)MainScreenControll.g_Instance.m_NowWnd).GetComponentsInChildren<HeroSet>();
        foreach (var heroset in Heros)
        {
            if (heroset.m_HeroData == null)
            {
                continue;
            }
            // The ids 1 and 2 match the heroes Win2 added from the drops.
            if (heroset.m_HeroData.uniqID == 1)
            {
                heroset.gameObject.AddComponent<TutorialMsg>().m_pName = "FoodHeroClick1";
            }
            else if (heroset.m_HeroData.uniqID == 2)
            {
                heroset.gameObject.AddComponent<TutorialMsg>().m_pName = "FoodHeroClick2";
            }
            // m_PressFunc is cleared on every entry that has hero data, not only the two tagged
            // ones.
            heroset.m_PressFunc = null;
        }

        this.NextStep();
        yield break;
    }
    IEnumerator FoodEnter(object param)
    {
        // Clicks the step's button and, once the combine main window is current, sets its
        // experience preview.
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineMain))
        {
            yield return null;
        }

        // The preview is twice GetCombineExp for hero data 3001 with arguments 1, 1 and false.
        // CombineHero adds this same amount to the eater, so the preview and the result agree.
        _HERODATA_ heroexpdata = _GAMEDATA_<uint, _HERODATA_>.GetData(3001u);
        ((HeroCombineMain)MainScreenControll.g_Instance.m_NowWnd).m_GetExp = 2L * DB_HERO_DATA.GetCombineExp(heroexpdata, 1, 1, false);

        this.NextStep();
        yield break;
    }
    IEnumerator CombineHero()
    {
        // Builds the combine result locally, feeding heroes 1 and 2 to the hero in team 0 slot 1,
        // then waits for the experience bar to finish.
        this.ResetCollider();
        this.ClearGarbages();

        // The foods are the heroes with unique ids 1 and 2 that Win2 created.
        M2C_CombineHero send = new M2C_CombineHero();
        send.Foods = new long[] { 1, 2 };
        send.Money = GData.PlayerParams.m_lMoney;
        // The eater is the hero in team 0 slot 1.
        GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 1)],
            out send.Eater);

        // Adds the same amount FoodEnter showed and recomputes the level from the new experience.
        _HERODATA_ heroexpdata = _GAMEDATA_<uint, _HERODATA_>.GetData(3001u);
        send.Eater.exp += 2 * DB_HERO_DATA.GetCombineExp(heroexpdata, 1, 1, false);
        send.Eater.level = _EXPDATA_.g_HeroExp.FindLevel(send.Eater.exp);

        MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
        mainTask.M2C_CombineHero(send);

        // Requires the combine main window to be current; advances when its m_ExpRunning becomes
        // false.
        HeroCombineMain NowWnd = (HeroCombineMain)MainScreenControll.g_Instance.m_NowWnd;
        while (NowWnd.m_ExpRunning)
        {
            yield return null;
        }
        this.NextStep();
        yield break;
    }
    void SkillUp()
    {
        // Adds two heroes of the player's own type with unique ids 3 and 4; IntoFood2 and
        // CombineHero2 use them as foods.
        this.ResetCollider();
        this.ClearGarbages();

        // The type id is 1000 plus the player type, the same as the first hero in the first
        // battle.
        uint typeID = (uint)(1000 + GData.PlayerParams.m_cType);
        DB_HERO_DATA hero1 = DB_HERO_DATA.CreateHero(typeID, 4, 0);
        hero1.uniqID = 3;
        GData.PlayerParams.m_Heros.Add(hero1.uniqID, hero1);
        DB_HERO_DATA hero2 = DB_HERO_DATA.CreateHero(typeID, 4, 0);
        hero2.uniqID = 4;
        GData.PlayerParams.m_Heros.Add(hero2.uniqID, hero2);

        this.NextStep();
    }
    IEnumerator IntoFood2(object param)
    {
        // Same as IntoFood but tags the heroes with unique ids 3 and 4 that SkillUp added.
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineSelect))
        {
            yield return null;
        }
        HeroSet[] Heros = ((HeroCombineSelect)MainScreenControll.g_Instance.m_NowWnd).GetComponentsInChildren<HeroSet>();
        foreach (var heroset in Heros)
        {
            if (heroset.m_HeroData == null)
            {
                continue;
            }
            // The tag names are the same as in IntoFood, so the same step types can handle them.
            if (heroset.m_HeroData.uniqID == 3)
            {
                heroset.gameObject.AddComponent<TutorialMsg>().m_pName = "FoodHeroClick1";
            }
            else if (heroset.m_HeroData.uniqID == 4)
            {
                heroset.gameObject.AddComponent<TutorialMsg>().m_pName = "FoodHeroClick2";
            }
            heroset.m_PressFunc = null;
        }

        this.NextStep();
        yield break;
    }
    IEnumerator FoodEnter2(object param)
    {
        // Like FoodEnter, but the preview uses the player's own hero type data with the last
        // argument true.
        this.ResetCollider();
        this.ClearGarbages();

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        while (!(MainScreenControll.g_Instance.m_NowWnd is HeroCombineMain))
        {
            yield return null;
        }

        // The type id is 1000 plus the player type, the same type SkillUp created.
        uint typeID = (uint)(1000 + GData.PlayerParams.m_cType);
        _HERODATA_ heroexpdata = _GAMEDATA_<uint, _HERODATA_>.GetData(typeID);
        ((HeroCombineMain)MainScreenControll.g_Instance.m_NowWnd).m_GetExp = 2L * DB_HERO_DATA.GetCombineExp(heroexpdata, 1, 1, true);

        this.NextStep();
        yield break;
    }
    IEnumerator CombineHero2()
    {
        // Like CombineHero with foods 3 and 4. In addition, the eater's skill moves to the next
        // level in its magic group when that level exists.
        this.ResetCollider();
        this.ClearGarbages();

        M2C_CombineHero send = new M2C_CombineHero();
        // These are the ids SkillUp gave the two extra heroes.
        send.Foods = new long[] { 3, 4 };
        send.Money = GData.PlayerParams.m_lMoney;
        GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(0, 1)],
            out send.Eater);

        // The experience and skill changes are only applied when the slot 1 hero was found.
        if (send.Eater != null)
        {
            send.Eater.exp += 2 * DB_HERO_DATA.GetCombineExp(_GAMEDATA_<uint, _HERODATA_>.GetData(
                (uint)(1000 + GData.PlayerParams.m_cType)), 1, 1, true);
            send.Eater.level = _EXPDATA_.g_HeroExp.FindLevel(send.Eater.exp);
            // Looks up level cLevel+1 in the same group; level 2 looks up level 3. If there is a
            // match, its id becomes the skill and MagicData is cleared; if not, the skill is
            // unchanged.
            if (send.Eater.MagicData != null)
            {
                _MAGICDATA_ magicdata = _MAGICDATA_.GetMagicGroupLevel(send.Eater.MagicData.uGroup,
                    (byte)(send.Eater.MagicData.cLevel + 1));
                if (magicdata != null)
                {
                    send.Eater.skill = magicdata.id;
                    send.Eater.MagicData = null;
                }
            }
        }

        MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
        mainTask.M2C_CombineHero(send);

        HeroCombineMain NowWnd = (HeroCombineMain)MainScreenControll.g_Instance.m_NowWnd;
        while (NowWnd.m_ExpRunning)
        {
            yield return null;
        }
        this.NextStep();
        yield break;
    }

    void Nothing()
    {
        // Advances at once, for steps whose post message needs no action.
        this.NextStep();
    }

    IEnumerator VestigesMap2(object param)
    {
        // Sets map entry 101 to 101, adding it if missing, and clicks the step's button. If the
        // map window is current, it waits for the point window and tags that window's first point
        // button "VestigesPoint".
        this.ResetCollider();
        this.ClearGarbages();

        // point holds TryGetValue's output and is never read.
        uint point = 0u;
        if (GData.PlayerParams.m_Map.TryGetValue(101u, out point))
        {
            GData.PlayerParams.m_Map[101u] = 101u;
        }
        else
        {
            GData.PlayerParams.m_Map.Add(101u, 101u);
        }
        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // If the map window is not current right after the click, the coroutine ends without
        // advancing.
        if (!(MainScreenControll.g_Instance.m_NowWnd is VestigesMapControll))
        {
            yield break;
        }
        // Unlike VestigesMap1, this waits specifically for a point window.
        while (!(MainScreenControll.g_Instance.m_NowWnd is VestigesPointControll))
        {
            yield return null;
        }
        PointSet[] pointsets = ((VestigesPointControll)MainScreenControll.g_Instance.m_NowWnd).GetComponentsInChildren<PointSet>(true);
        if (pointsets.Length >= 1)
        {
            // Waits until the first point's local x is no longer negative before tagging it.
            while (pointsets[0].transform.localPosition.x < 0f)
            {
                yield return null;
            }
            // The next assign-click step finds this button by the tag name.
            TutorialMsg msg = pointsets[0].m_ButtonMessage.gameObject.AddComponent<TutorialMsg>();
            msg.m_pName = "VestigesPoint";
        }
        this.NextStep();
        yield break;
    }
    IEnumerator CreateTutorialBattle3()
    {
        // Same setup as CreateTutorialBattle2, for point 102. The wait below ends once there is a
        // winner and no effect is playing; it does not check the result button.
        M2C_CreateTutorialBattle3 send = new M2C_CreateTutorialBattle3();
        send.point = 102;
        send.seed = Utility.GetRandomInt();

        List<DB_HERO_DATA> list = new List<DB_HERO_DATA>();
        foreach (var hero in GData.PlayerParams.m_Heros.Values)
        {
            if (hero.GetTeamPos(0) != 0)
            {
                list.Add(hero);
            }
        }
        if (MainScreenControll.g_Instance.m_NowWnd is TeamSelectControl)
        {
            TeamSelectControl NowWnd = (TeamSelectControl)MainScreenControll.g_Instance.m_NowWnd;
            if (NowWnd.m_MateHero != null)
            {
                list.Add(NowWnd.m_MateHero);
            }
        }
        send.heros = list.ToArray();
        this.ResetCollider();
        this.ClearGarbages();
        this.collider.enabled = false;
        this.SetCamera(true, true);
        MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
        mainTask.M2C_CreateBattle(send);

        // battle
        BattleWnd NowWnd2 = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;
        // Requires the call above to have made a BattleWnd the current window; its exit menu is
        // hidden.
        NowWnd2.m_MenuExit.SetActive(false);
        // Polls every frame until a winner exists and the window reports no effect.
        while (NowWnd2.m_BattleAI.GetWinnder() == BattleAI.Winner.NONE || NowWnd2.HasEffect())
        {
            yield return null;
        }

        this.NextStep();
        yield break;
    }
    // win
    IEnumerator Win3()
    {
        // Submits the third battle's result locally only if a battle window is current with its
        // result button enabled. It then waits for dialogs and advances in every case.
        if (MainScreenControll.g_Instance.m_NowWnd is BattleWnd)
        {
            BattleWnd NowWnd = (BattleWnd)MainScreenControll.g_Instance.m_NowWnd;
            // The rewards are only applied while the result button is enabled.
            if (NowWnd.m_LoseWinBGButton.enabled)
            {
                this.ResetCollider();
                this.ClearGarbages();
                this.collider.enabled = false;

                // Money, experience and level come from point data 102; no heroes or items are
                // dropped.
                _POINTDATA_ vestigesData = _GAMEDATA_<uint, _POINTDATA_>.GetData(102);
                GData.PlayerParams.m_lMoney += vestigesData.nMoney();
                GData.PlayerParams.m_lExp += vestigesData.nExp();
                GData.PlayerParams.m_cLevel = _EXPDATA_.g_PlayerExp.FindLevel(GData.PlayerParams.m_lExp);

                M2C_BattleResult send = new M2C_BattleResult();
                send.point = vestigesData.id;
                send.money = vestigesData.nMoney();
                send.exp = vestigesData.nExp();
                send.Friend = null;
                send.drop_heros = new long[0];
                send.drop_items = new int[0];
                send.uPec = new uint[0];
                send.resources = GData.PlayerParams.GetResources();
                // The map list reports point 102.
                send.map = new uint[] { 102 };
                send.point_record = null;

                MainTask mainTask = (MainTask)GData.GetTask(TaskType.MainTask);
                mainTask.M2C_BattleResult(send);
            }
        }
        // Advances only once every dialog window has closed.
        while (DialogWnd.g_Instance != null)
        {
            yield return null;
        }
        this.NextStep();
        yield break;
    }
    IEnumerator OneDraw()
    {
        // Works only on the draw page; it posts the tutorial draw request and advances once the
        // draw animation window is current.
        if (!(MainScreenControll.g_Instance.m_NowWnd is DrawPageControl))
        {
            yield break;
        }
        // The packet is posted once, and the wait below polls every frame.
        NetworkTask.PostPacket(new C2M_TutorialDraw());
        while (!(MainScreenControll.g_Instance.m_NowWnd is DrawAnimeControl))
        {
            yield return null;
        }
        this.NextStep();
        yield break;
    }
    IEnumerator CallShow(object param)
    {
        // Works only in the draw animation window; it clicks the step's button and advances once
        // the detail scene is showing with no point window open.
        if (!(MainScreenControll.g_Instance.m_NowWnd is DrawAnimeControl))
        {
            yield break;
        }

        this.ResetCollider();
        this.ClearGarbages();
        // The collider is disabled during the animation and enabled again before advancing.
        this.collider.enabled = false;

        (param as TutorialMsg).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        DrawAnimeControl NowWnd = (DrawAnimeControl)MainScreenControll.g_Instance.m_NowWnd;
        // Both conditions are checked on every frame.
        while (NowWnd.m_NowScene != DrawAnimeControl.Scene.DETAIL
            || NowWnd.m_OpenPointControl != null)
        {
            yield return null;
        }
        // The collider is back on before the next step builds.
        this.collider.enabled = true;

        this.NextStep();
        yield break;
    }
    void DrawAnimBack()
    {
        // Goes to the main page and advances without waiting.
        MainScreenControll.g_Instance.MainPageBtnOnClick();
        this.NextStep();
    }
    IEnumerator InputInviteCode()
    {
        // Opens the invite code input window using string table entries 1041 and 1039, with
        // InputInviteCodeOK and InputInviteCodeCancel as its callbacks.
        CommonInputWnd input = CommonInputWnd.CreateCommonInputWnd(
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(1041).pString,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(1039).pString,
            InputInviteCodeOK, InputInviteCodeCancel);
        // The name lets InputInviteCodeOK find this window through CommonAskWnd.Get.
        input.name = "InputInviteCode";
        // Waits until bit 1 of m_uFlag is set; nothing in this class sets that bit.
        while ((GData.PlayerParams.m_uFlag & 1u) == 0u)
        {
            yield return null;
        }
        // The input window is destroyed by this coroutine, not by its callbacks.
        GameObject.Destroy(input.gameObject);
        this.NextStep();
    }
    bool InputInviteCodeOK()
    {
        // Returns false on every path. With no input window, nothing else happens.
        CommonInputWnd input = CommonAskWnd.Get("InputInviteCode") as CommonInputWnd;
        if (input == null)
        {
            return false;
        }
        // If the text still equals string 1039, the same entry given when the window was created,
        // a notice with that string is shown and nothing is sent.
        if (input.m_ContentLabel.text == _GAMEDATA_<uint, _STRINGDATA_>.GetData(1039).pString)
        {
            CommonAskWnd.CreateCommonAskWnd(" ",
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1039).pString,
                null, null);
            return false;
        }
        // Otherwise the typed text is sent as the invite code in C2M_FinishTutorial.
        NetworkTask.PostPacket(new C2M_FinishTutorial() { pInvite = input.m_ContentLabel.text });
        return false;
    }
    bool InputInviteCodeCancel()
    {
        // Returns false; the finish packet with an empty invite is posted only when the player
        // accepts the yes/no prompt, whose yes callback returns true.
        CommonAskWnd.Func skip = () =>
        {
            NetworkTask.PostPacket(new C2M_FinishTutorial() { pInvite = string.Empty });
            return true;
        };
        // The prompt text is string table entry 1058, and the no choice has no callback.
        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(1058).pString, skip, null);
        return false;
    }
    IEnumerator FinishTutorialA()
    {
        // Sends the finish packet without an invite code and advances once bit 1 of m_uFlag is
        // set.
        NetworkTask.PostPacket(new C2M_FinishTutorial() { pInvite = string.Empty });
        while ((GData.PlayerParams.m_uFlag & 1u) == 0u)
        {
            yield return null;
        }
        this.NextStep();
    }
    void FinishVestiges()
    {
        // Asks the server in the background to add flag 2 and sets the same bit locally right
        // away, so the local flag does not wait for a reply.
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        send.add = 2u;
        send.del = 0u;
        GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, send);
        GData.PlayerParams.m_uFlag |= 2u;
        this.NextStep();
    }
    void FinishHero()
    {
        // Same as FinishVestiges, with flag bit 4.
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        send.add = 4u;
        send.del = 0u;
        GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, send);
        GData.PlayerParams.m_uFlag |= 4u;
        this.NextStep();
    }
    void FinishShop()
    {
        // Same as FinishVestiges, with flag bit 8.
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        send.add = 8u;
        send.del = 0u;
        GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, send);
        GData.PlayerParams.m_uFlag |= 8u;
        this.NextStep();
    }
    void FinsihFriend()
    {
        // Same as FinishVestiges, with flag bit 16.
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        send.add = 16u;
        send.del = 0u;
        GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, send);
        GData.PlayerParams.m_uFlag |= 16u;
        this.NextStep();
    }
    void FinsihSet()
    {
        // Same as FinishVestiges, with flag bit 32.
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        send.add = 32u;
        send.del = 0u;
        GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, send);
        GData.PlayerParams.m_uFlag |= 32u;
        this.NextStep();
    }
}
