/*
 * Per-player progress on one collection, with its start time and its completion, reward-received
 * and lost flags; ToString reports all but received.
 */
using UnityEngine;

public class RecordCollectionState
{
	public string	id;	// collection id
	public string collection_id;
	public long start_date;
	public bool complete;
	public bool received;
	public bool lost;
					
	public RecordCollectionState()
	{ }

	new public string ToString()
	{
		return "{id="+id+", collection_id="+collection_id+", complete=" + complete + ", lost=" + lost + ". started="+start_date+"}";
	}
}
