using System.Collections.Generic;
using UnityEngine;
using Turkey; //Fingers

namespace Turkey
{
	/// <summary>
	/// Handles finger input on the board and answers which pieces can move and how far.
	/// </summary>
	public sealed class FingerManager
	{
		/// <summary>
		/// Taps are ignored until this is set.
		/// </summary>
		public bool AllowTap = false;

		//Static read-only property, a thread-safe singleton guarded by a lock
		public static FingerManager SingleInstance
		{
			get
			{
				// The lock makes concurrent first calls share one instance.
				lock (padlock)
				{
					if (_singleInstance == null)
					{
						_singleInstance = new FingerManager();
					}

					return _singleInstance;
				}
			}
		}

		private static FingerManager _singleInstance = null;
		private static readonly object padlock = new object();

		// Constructor is 'private'
		private FingerManager()
		{
		}
		

	/// <summary> Process when register tap.
	/// Switches the shader of the test object and logs what was tapped.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	public void OnTap(TapGesture gesture)
	{
		if(AllowTap)
		{
		   if (gesture.Selection)
		   {
			  if(gesture.Selection.name == "GameObjectTest") 
			  {
				  //Redundant to material. sharedMaterial
				  gesture.Selection.GetComponent<Renderer>().material.shader = Shader.Find("Self-Illumin/Diffuse");
			  }
			  Debug.Log("Tapped object: " + gesture.Selection.name);
		   }
		   else
		   {
			  Debug.Log("No object was tapped at " + gesture.Position);
		   }
		}
	}
	
	
	
	/// <summary>
	/// Give you the number of movable tiles
	/// 12-15 13-14 -> 2
	/// 1-3 5-8 -> 1+3=4, 1,4
	/// note out of bounds might not raise an exception if matrix is not row dominant
	/// </summary>
	/// <param name="objectId"></param>
	/// <returns></returns>
	public int[] getMoveSpace(int objectId)
	{
		int[] moveSpace = new int[2];
		
		for (int i=0; i<GameData.SingleInstance.boardMatrix.GetLength(0);i++)
		{
			for(int j=0;j<GameData.SingleInstance.boardMatrix.GetLength(1);j++)
			{
				// The first match in row-major order is the piece's leftmost cell, so the scans
				// are measured from its left edge.
				if(GameData.SingleInstance.boardMatrix[i,j] == objectId)
				{
					// Pieces are sized by id modulo 4 with 0 read as 4, so id 7 spans 3 cells and
					// id 8 spans 4; the right scan starts just past the piece's last cell.
					int pieceCount =objectId%4!=0?objectId%4:4;
					// Counts free cells to the left until a wall or an occupied cell; with no free
					// cell the value stays 0.
					for(int k=j-1;k>=0 &&GameData.SingleInstance.boardMatrix[i,k]==0;k--)
					{
						moveSpace[0]++;
					}
					for (int k=j + pieceCount;
						k < GameData.SingleInstance.boardMatrix.GetLength(1) && GameData.SingleInstance.boardMatrix[i,k]==0;k++ )
					{
						moveSpace[1]++;
					}
					return moveSpace;
				}
			}
		}
		// Reached only when no cell holds the id, so 0 and ids not on the board throw rather than
		// return zeros.
		throw new UnityException("Could not find the given object id : " + objectId); 
	}
	
	public List<int> getMovableBlocks()
	{
		List<int> allowableIds = new List<int>();
		for (int i=0; i<GameData.SingleInstance.boardMatrix.GetLength(0);i++)
		{
			for(int j=0;j<GameData.SingleInstance.boardMatrix.GetLength(1);j++)
			{
				// Each id is listed once, at the first of its cells that has a free neighbour.
				if(GameData.SingleInstance.boardMatrix[i,j] != 0 && 
					!allowableIds.Contains(GameData.SingleInstance.boardMatrix[i,j]))
				{
					// The else-if only adds a cell once, even when both neighbours are free.
					if( j-1 >=0 &&
						GameData.SingleInstance.boardMatrix[i,j-1]==0)
					{
						allowableIds.Add(GameData.SingleInstance.boardMatrix[i,j]);
					}
					else if(j+1 < GameData.SingleInstance.boardMatrix.GetLength(1) &&
						GameData.SingleInstance.boardMatrix[i,j+1]==0)
					{
						allowableIds.Add(GameData.SingleInstance.boardMatrix[i,j]);
					}
				}
				
			}
		}
		return allowableIds;
	}
	}
}
