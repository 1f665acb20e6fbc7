/// <summary>
/// Empty class whose only member is a constructor that does nothing.
/// </summary>
public class BoardData
{
	public BoardData()
	{

	}


}
