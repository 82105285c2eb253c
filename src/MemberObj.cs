/*
 * Fills one guild member row from member data and remembers the member's invite code, which
 * OnClick sends in a friend-ID search packet. The last login is shown as the time elapsed up to
 * GData.ServerTime, rounded down to whole days, hours, minutes or seconds by TimeCal.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MemberObj : MonoBehaviour
{
	private string m_InviteCode;
	public UILabel m_MemberName;
	public UILabel m_Level;
	public UILabel m_Comment;
	public UISprite m_Pic;
	public GameObject m_DetailButton;
	public UILabel m_LoginTime;
	public UILabel m_BossPoint;
	public void SetData(string InviteCode,string Name,byte Level,string Comment,uint Pic,System.DateTime LoginTime,long BossPoint)
	{
		m_InviteCode = InviteCode;
		m_MemberName.text = Name;
		m_Level.text = "LV."+Level.ToString();
		m_Comment.text = Comment;
		// The portrait atlas is loaded on every call, and the picture number is used directly as
		// the sprite name.
		m_Pic.atlas =GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
		m_Pic.spriteName= Pic.ToString();
		m_BossPoint.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1284).pString+":"+BossPoint.ToString();
		gameObject.SetActive(true);
		// A LoginTime of zero ticks is treated as unset and shown as an elapsed time of 0 seconds.
		if(LoginTime.Ticks!= 0)
		{
			System.TimeSpan pSpan = GData.ServerTime - LoginTime;
			m_LoginTime.text = string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(1)
			                                 .pString,TimeCal(pSpan.TotalSeconds));
		}
		else
		{
			m_LoginTime.text = string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(1)
			                                 .pString,TimeCal(0));
		}
	}
	private void OnClick()
	{
		NetworkTask.PostPacket(new C2M_FriendIDSearch()
		                       {
			pInviteId = m_InviteCode,
		}, this);
	}
	/// <summary>
	/// The limits are strict, and values are cut down to whole units: 90000 s gives 1 day, exactly
	/// 86400 s gives 24 hours, and exactly 3600 s gives 60 minutes.
	/// </summary>
	private string TimeCal(double time)
	{
		if(time > 86400)
		{
			return string.Format(_GAMEDATA_<uint,_STRINGDATA_>.
			                     GetData(5).pString,((int)(time/86400)).ToString());
		}
		else if(time > 3600)
		{
			return string.Format(_GAMEDATA_<uint,_STRINGDATA_>.
			                     GetData(4).pString,((int)(time/3600)).ToString());
			
		}
		else if(time> 60)
		{
			return string.Format(_GAMEDATA_<uint,_STRINGDATA_>.
			                     GetData(3).pString,((int)(time/60)).ToString());
		}
		else
		{
			return string.Format(_GAMEDATA_<uint,_STRINGDATA_>.
			                     GetData(2).pString,((int)time).ToString());
		}
	}
}
