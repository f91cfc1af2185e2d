using UnityEngine;

/// <summary>
/// Index of a button within its group: an answer's value, a preview's or a social link's number.
/// </summary>
public class Indexer : MonoBehaviour
{
	public int index;
}
