using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One mail row in the mailbox; shows the mail and reports clicks to m_ClickFunc.
/// </summary>
public class MailSet : MonoBehaviour
{
    public UILabel m_MailTitle;
    public UILabel m_MailSender;
    public UILabel m_MailTime;
    /// <summary>
    /// Shown while the mail is unread.
    /// </summary>
    public GameObject m_New;

    [HideInInspector]
    public M2C_DB_MAIL_DATA m_Mail;

    [HideInInspector]
    public Click m_ClickFunc;

    public void SetData(M2C_DB_MAIL_DATA Mail)
    {
        m_Mail = Mail;
        m_MailTitle.text = Mail.Title;
        // System mails show the same sender name the read panel uses for them.
        m_MailSender.text = Mail.IsSystemMail() ? _GAMEDATA_<uint, _STRINGDATA_>.GetData(1601).pString : Mail.Sender;
        m_MailTime.text = Mail.SendTime.ToString("yyyy/MM/dd HH:mm");
        m_New.SetActive(!Mail.IsRead());
    }

    void OnClick()
    {
        if (m_ClickFunc != null && m_Mail != null)
        {
            m_ClickFunc(m_Mail, this);
        }
    }

    public delegate void Click(M2C_DB_MAIL_DATA Mail, MailSet NowMail);
}
