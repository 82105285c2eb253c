namespace FY.TimeTaskFolder
{
	/// <summary>
	/// TitleTask's messages under the name CreateCharacterControll gives them.
	/// </summary>
	public class TitleTaskFolder
	{
		public enum Msg
		{
			DoCharacterChoice = Oblefen.Tasks.TitleTask.Message_ExitCreateCharacter,
		}
	}
}
