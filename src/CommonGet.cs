/*
 * Shows a notice listing gained items and stretches its background to fit the number of lines.
 * SetData builds the list from vestige IDs through two data tables, while SetString uses raw
 * strings; both format the text with a string-table entry, call BackendSet with the line count and
 * activate the object. Close runs the optional m_CommonGetClose callback before destroying the
 * notice.
 */
using UnityEngine;
using TELRELIN.GameData;

public class CommonGet : MonoBehaviour
{
	public delegate void CommonGetClose();
	public UILabel m_GetLabel = null;
	public UISprite m_BG1;
	public UISprite m_BG2;
	public UISprite m_BG3;
	public UISprite m_BG4;
	public GameObject m_BtnSet;
	public CommonGetClose m_CommonGetClose = null;

	public static CommonGet Create()
	{
		CommonGet obj = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/Common/CommonGet"))).GetComponent<CommonGet>();
		return obj;
	}

	public void SetData(uint[] Vestiges)
	{
		int ren = 0;
		string result = string.Empty;
		foreach (uint id in Vestiges)
		{
			_VESTIGESDATA_ vestige = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(id);
			if (vestige != null)
			{
				// The point lookup uses the vestige record's id; an entry whose vestige or point
				// record is missing is skipped and not counted.
				_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(vestige.id);
				if (point != null)
				{
					result += point.pName + "\n";
					ren ++;
				}
			}
		}
		m_GetLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(182).pString, result);
		BackendSet(ren);
		gameObject.SetActive(true);
	}

	//  문자열을 매개변수로
	public void SetString(string[] Show)
	{
		int count = Show.Length;
		
		string result = string.Empty;
		for(int i = 0; i < count; ++i)
		{ 
			
			// Lines are joined with newlines and no trailing one, whereas SetData leaves a newline
			// after every name.
			if(i==0)
			{
				result = result + Show[i];
			}
			else
			{
				result = result + "\n" + Show[i];
			}
		}        
	
		m_GetLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(199).pString, result);
        	
		BackendSet(count);
		gameObject.SetActive(true);
	}

	private void BackendSet(int count)
	{
		// Each line past the first adds 54 units: 3 lines give 108, so the backgrounds grow 108,
		// the bottom piece and buttons drop 108, and the whole notice rises 54 to stay centred. An
		// empty list gives -54.
		float add = (54 * (count - 1));
		m_BG1.transform.localScale = new Vector3(m_BG1.transform.localScale.x, m_BG1.transform.localScale.y + add, m_BG1.transform.localScale.z);
		m_BG2.CustomInner = new Rect(m_BG2.CustomInner.x, m_BG2.CustomInner.y, m_BG2.CustomInner.width, m_BG2.CustomInner.height + add);
		m_BG2.transform.localScale = new Vector3(m_BG2.transform.localScale.x, m_BG2.transform.localScale.y + add, m_BG2.transform.localScale.z);
		m_BG3.transform.localScale = new Vector3(m_BG3.transform.localScale.x, m_BG3.transform.localScale.y + add, m_BG3.transform.localScale.z);
		m_BG4.transform.localPosition = new Vector3(m_BG4.transform.localPosition.x, m_BG4.transform.localPosition.y - add, m_BG4.transform.localPosition.z); 
		m_BtnSet.transform.localPosition = new Vector3(m_BtnSet.transform.localPosition.x, m_BtnSet.transform.localPosition.y - add, m_BtnSet.transform.localPosition.z);  
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + add / 2, gameObject.transform.localPosition.z);
	}

	public void Close()
	{
		if (m_CommonGetClose != null)
		{
			m_CommonGetClose();
		}
		Destroy(gameObject);
	}
}
