/*
 * Shows two long texts in fixed pages of 77 characters, one page per label. Start builds the first
 * text from one source label and the second from two, then shows page 0 of each. The Up and Down
 * methods step a page index for one text and re-slice that text into its label.
 */
using UnityEngine;

public class AgreeControl : MonoBehaviour {
	public UILabel	m_Agree1;
	public UILabel	m_Agree2;
	public UILabel	m_AgreeA;
	public UILabel	m_AgreeB;
	public UILabel	m_AgreeC;
	/// <summary>
	/// Page index into m_AgreeLabel1; page n starts at character n*77.
	/// </summary>
	private int		m_Count1;
	private int		m_Count2;
	string			m_AgreeLabel1 = string.Empty;
	string			m_AgreeLabel2 = string.Empty;

	#region 顯示協議文字
	void Start () {
		//處理協議文字
		m_AgreeLabel1 = m_AgreeC.text;
		// The two labels are joined, so paging runs straight from the end of A into B.
		m_AgreeLabel2 = m_AgreeA.text + m_AgreeB.text;
		m_Agree1.text = m_AgreeLabel1.Substring( m_Count1, 77 );
		m_Agree2.text = m_AgreeLabel2.Substring( m_Count2, 77 );
	}//void Start ()
	#endregion

	#region 文字上捲
	void Agree1Up() {
		if( m_Count1 == 0 ) { return; }
		m_Count1--;
		int Pos = m_Count1 * 77 + 77;
		// Pos is a length, not an end index: a full 77, or the remainder on the last page. For a
		// 200-character text at page 2 it is 200-154=46.
		if( Pos > m_AgreeLabel1.Length ) { Pos = m_AgreeLabel1.Length - m_Count1*77; }
		else { Pos = 77; }
		m_Agree1.text = m_AgreeLabel1.Substring( m_Count1 * 77, Pos );
	}//void Agree1Up()
	#endregion

	#region 文字下捲
	void Agree1Down() {
		// Stops when the next page would start past the end; for 200 characters page 2 is the
		// last, since 3*77=231.
		if( ( m_Count1 + 1 ) * 77 > m_AgreeLabel1.Length ) { return; }
		m_Count1++;
		int Pos = m_Count1 * 77 + 77;
		if( Pos > m_AgreeLabel1.Length ) { Pos = m_AgreeLabel1.Length - m_Count1 * 77; }
		else { Pos = 77; }
		m_Agree1.text = m_AgreeLabel1.Substring( m_Count1 * 77, Pos );
	}//void Agree1Down()
	#endregion

	#region 文字上捲
	/// <summary>
	/// Same paging as Agree1Up, applied to the joined second text and m_Count2.
	/// </summary>
	void Agree2Up() {
		if( m_Count2 == 0 ) { return; }
		m_Count2--;
		int Pos = m_Count2 * 77 + 77;
		if( Pos > m_AgreeLabel2.Length ) { Pos = m_AgreeLabel2.Length - m_Count2*77; }
		else { Pos = 77; }
		m_Agree2.text = m_AgreeLabel2.Substring( m_Count2 * 77, Pos );
	}//void Agree2Up()
	#endregion

	#region 文字下捲
	void Agree2Down() {
		if( ( m_Count2 + 1 ) * 77 > m_AgreeLabel2.Length ) { return; }
		m_Count2++;
		int Pos = m_Count2 * 77 + 77;
		if( Pos > m_AgreeLabel2.Length ) { Pos = m_AgreeLabel2.Length - m_Count2 * 77; }
		else { Pos = 77; }
		m_Agree2.text = m_AgreeLabel2.Substring( m_Count2 * 77, Pos );
	}//void Agree2Down() 
	#endregion
}
