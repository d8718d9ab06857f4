/// <summary>
/// A touched object's instance id and the time it was pressed.
/// </summary>
public class IdData
{
	public int id;
	public float time;

	public IdData(int id, float time)
	{
		this.id = id;
		this.time = time;
	}
}
