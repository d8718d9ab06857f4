using System.Collections.Generic;

/// <summary>
/// Pressed ids, one entry per id; an id added again keeps its first press time.
/// </summary>
public class IdDataList
{
	private List<IdData> list = new List<IdData>();

	public void Add(int id, float time)
	{
		if (Find(id) == null)
			list.Add(new IdData(id, time));
	}

	public void Add(IdData[] datas)
	{
		if (datas != null)
			foreach (IdData d in datas)
				Add(d.id, d.time);
	}

	public IdData[] GetList()
	{
		return list.ToArray();
	}

	/// <summary>
	/// The entries of others whose id is not in this list (the released ones), or null if none.
	/// </summary>
	public IdData[] Compare(IdData[] others)
	{
		List<IdData> result = new List<IdData>();
		if (others != null)
			foreach (IdData d in others)
				if (Find(d.id) == null)
					result.Add(d);
		return result.Count > 0 ? result.ToArray() : null;
	}

	public void Remove(int id)
	{
		list.RemoveAll(delegate(IdData d) { return d.id == id; });
	}

	public void Remove(IdData[] datas)
	{
		if (datas != null)
			foreach (IdData d in datas)
				Remove(d.id);
	}

	public void Clear()
	{
		list.Clear();
	}

	private IdData Find(int id)
	{
		return list.Find(delegate(IdData d) { return d.id == id; });
	}
}
