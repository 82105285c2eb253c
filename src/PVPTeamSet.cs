/*
 * Fills a PVP team panel from up to three hero records. Each hero slot is shown or hidden, and the
 * shown heroes' max HP, resume and attack are summed into labels. SetData rewrites every label on
 * each call.
 */
using UnityEngine; 
using TELRELIN.GameData;
using TELRELIN.GameDefines;

public class PVPTeamSet : MonoBehaviour {

	public UILabel m_HP;
	
	public UILabel m_Resume;

	public UILabel m_ATK01;

	public UILabel m_ATK02;

	public UILabel m_ATK03;

    public UILabel m_HPTitle;

    public UILabel m_ResumeTitle;

    public UILabel m_ATKTitle01;

    public UILabel m_ATKTitle02;

    public UILabel m_ATKTitle03;

	/// <summary>
	/// Slots are matched to the incoming array by index, so the array given to SetData must not be
	/// longer than this one; slots past its end keep their previous active state.
	/// </summary>
	public HeroSet[] m_Heros = new HeroSet[3];


	public void SetData (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] Heros)
	{
		long nHP = 0;

        long nResume = 0;

        long type01Hurt = 0;

        long type02Hurt = 0;

        long type03Hurt = 0;

		for (int i = 0; i < Heros.Length; i++) 
		{
            if (Heros[i] != null)
            {
                Debug.Log("A");

                m_Heros[i].gameObject.SetActive(true);

                m_Heros[i].SetData(Heros[i]);

                // A hero with no HeroData still gets its slot shown but adds nothing to the
                // totals.
                if (Heros[i].HeroData != null)
                {
                    nHP += Heros[i].Attr.nMaxHP;

                    nResume += Heros[i].Attr.nResume;

                    // Attack is bucketed by type: 1 and 2 each have their own total, and any other
                    // value falls into the third; e.g. types 1, 1, 7 with ATK 100, 200, 50 give
                    // 300, 0, 50.
                    switch (Heros[i].type)
                    {
                        // 斩杀

                        case 1:

                            type01Hurt += Heros[i].Attr.nATK;

                            break;

                        // 穿刺

                        case 2:

                            type02Hurt += Heros[i].Attr.nATK;

                            break;

                        // 一般

                        default:

                            type03Hurt += Heros[i].Attr.nATK;

                            break;
                    }
                }
            }            

            else
            {
                m_Heros[i].gameObject.SetActive(false);
            }
		}

        m_HPTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(484).pString + ":";

        m_ResumeTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(486).pString + ":";

        // All three attack titles use the same string; only the totals beside them differ.
        m_ATKTitle01.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(485).pString + ":";

        m_ATKTitle02.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(485).pString + ":";

        m_ATKTitle03.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(485).pString + ":";

		m_HP.text		= nHP.ToString();

		m_Resume.text	= nResume.ToString();

		m_ATK01.text	= type01Hurt.ToString();

		m_ATK02.text	= type02Hurt.ToString();

		m_ATK03.text	= type03Hurt.ToString();
	}
}
