/*
 * Builds a grid of nodes one world unit apart that covers the square area of the object named
 * "MissionRoot", and draws each node as a wire cube in the editor.
 */
using UnityEngine;

public class NavGrid : MonoBehaviour {

	public MissionRoot root;

	public NavNode[,] nodes;
	public int size;
	
    public NavGrid() {}

	void Start () 
	{
		root = GameObject.Find("MissionRoot").GetComponent<MissionRoot>();

		// Truncated to int: root.size 50 gives 100 nodes per side, starting at position minus 50
		// on x and z.
		size = (int)(root.size * 2);

		Vector2 TLCorner = new Vector2(root.myTransform.position.x - root.size, 
                                       root.myTransform.position.z - root.size);

		nodes = new NavNode[size,size];		
		
		// The loops stop at size-1, so the last row and column stay null; OnDrawGizmos uses the
		// same bounds.
		for (int x = 0; x < size - 1; x++)
		{
			for (int y = 0; y < size - 1; y++)
			{
				nodes[x,y] = new NavNode(new Vector2(TLCorner.x + x, TLCorner.y + y));
			}
		}
	}
	
	void Update () 
	{	
		return;
	}

	/// <summary>
	/// Position holds world x and z; Occupied and Blocked are not read in this class.
	/// </summary>
	public class NavNode
	{
		public NavNode() {}
		public NavNode(Vector2 pos)
		{
			Position = pos;
		}
		public NavNode(Vector2 pos, bool blocked)
		{
			Position = pos;
			Blocked = blocked;
		}

		public Vector2 Position = Vector2.zero;
		public bool Occupied;
		public bool Blocked;
	}

	public void OnDrawGizmos()
	{
		for (int x = 0; x < size - 1; x++)
		{
			for (int y = 0; y < size - 1; y++)
			{
				Gizmos.DrawWireCube(new Vector3(nodes[x,y].Position.x, 
				        					    0, 
				        					    nodes[x,y].Position.y), 
				        				        new Vector3(1,1,1));
			}
		}
	}
}
