using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace RAIN.Path
{
	/// <summary>
	/// The regions of a navigation grid, their cells numbered one region after the other.
	/// <para>File format (text, '#' starts a comment line): for each region a line
	/// <c>region originX originY originZ xCells zCells xCellSize zCellSize</c> followed by zCells rows
	/// of xCells characters, '.' a walkable cell and 'X' a blocked one; the first row is the row at originZ, cell x
	/// of a row spans originX + x * xCellSize to the next. The region's surface is at height originY.</para>
	/// </summary>
	public class NavGridArray
	{
		private readonly List<NavGridRegion> regions = new List<NavGridRegion>();

		public NavGridArray()
		{
		}

		public List<NavGridRegion> Regions
		{
			get { return this.regions; }
		}

		/// <summary>
		/// Loads the grid named by a project path such as "Assets/AI/Resources/Navigation/name" (the part after
		/// "Resources/" is loaded as a text asset); null if there is no such file or it is not a grid.
		/// </summary>
		public static NavGridArray Load(string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				return null;
			}
			string resourcePath = filename.Replace('\\', '/');
			int at = resourcePath.LastIndexOf("Resources/");
			if (at >= 0)
			{
				resourcePath = resourcePath.Substring(at + "Resources/".Length);
			}
			int dot = resourcePath.LastIndexOf('.');
			if (dot > resourcePath.LastIndexOf('/'))
			{
				resourcePath = resourcePath.Substring(0, dot);
			}
			TextAsset asset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				RAIN.Core.Logger.Instance.Log("Navigation grid not found: " + filename);
				return null;
			}
			NavGridArray grid = Parse(asset.text);
			if (grid == null)
			{
				RAIN.Core.Logger.Instance.Log("Navigation grid unreadable: " + filename);
			}
			return grid;
		}

		/// <summary>Reads a grid from its text; null if the text holds no valid region.</summary>
		public static NavGridArray Parse(string text)
		{
			NavGridArray grid = new NavGridArray();
			string[] lines = text.Replace("\r", "").Split('\n');
			int i = 0;
			while (i < lines.Length)
			{
				string line = lines[i].Trim();
				i++;
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string[] p = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (p.Length != 8 || p[0] != "region")
				{
					return null;
				}
				CultureInfo c = CultureInfo.InvariantCulture;
				Vector3 origin = new Vector3(float.Parse(p[1], c), float.Parse(p[2], c), float.Parse(p[3], c));
				int xCells = int.Parse(p[4], c);
				int zCells = int.Parse(p[5], c);
				float xSize = float.Parse(p[6], c);
				float zSize = float.Parse(p[7], c);
				if (xCells <= 0 || zCells <= 0 || xSize <= 0f || zSize <= 0f)
				{
					return null;
				}
				bool[] walkable = new bool[xCells * zCells];
				for (int z = 0; z < zCells; z++)
				{
					while (i < lines.Length && (lines[i].Trim().Length == 0 || lines[i].Trim().StartsWith("#")))
					{
						i++;
					}
					if (i >= lines.Length)
					{
						return null;
					}
					string row = lines[i].Trim();
					i++;
					if (row.Length != xCells)
					{
						return null;
					}
					for (int x = 0; x < xCells; x++)
					{
						walkable[z * xCells + x] = row[x] == '.';
					}
				}
				grid.AddRegion(new NavGridRegion(origin, xCells, zCells, xSize, zSize, walkable));
			}
			return grid.regions.Count == 0 ? null : grid;
		}

		/// <summary>Adds a region, numbering its cells after those of the regions before it.</summary>
		public void AddRegion(NavGridRegion region)
		{
			region.nodeOffset = GetNodeCount();
			this.regions.Add(region);
		}

		public int GetNodeCount()
		{
			int count = 0;
			foreach (NavGridRegion region in this.regions)
			{
				count += region.CellCount;
			}
			return count;
		}

		public NavGridRegion LocateRegionForNode(int nodeIndex)
		{
			foreach (NavGridRegion region in this.regions)
			{
				if (nodeIndex >= region.nodeOffset && nodeIndex < region.nodeOffset + region.CellCount)
				{
					return region;
				}
			}
			return null;
		}

		/// <summary>
		/// The region under a position: of the regions spanning its x and z, the highest whose surface is not above
		/// it, else the lowest.
		/// </summary>
		public NavGridRegion LocateRegionForCoordinate(Vector3 position)
		{
			NavGridRegion below = null;
			NavGridRegion lowest = null;
			foreach (NavGridRegion region in this.regions)
			{
				if (!region.Spans(position))
				{
					continue;
				}
				float height = region.SurfaceHeight(position);
				if (height <= position.y + 0.001f && (below == null || height > below.SurfaceHeight(position)))
				{
					below = region;
				}
				if (lowest == null || height < lowest.SurfaceHeight(position))
				{
					lowest = region;
				}
			}
			return below ?? lowest;
		}
	}

	/// <summary>A flat rectangle of square cells, each walkable or blocked; cell index = z * xCells + x.</summary>
	public class NavGridRegion
	{
		/// <summary>The number of the region's first cell in the whole grid.</summary>
		public int nodeOffset;

		private readonly Vector3 origin;
		private readonly int xCells;
		private readonly int zCells;
		private readonly float xCellSize;
		private readonly float zCellSize;
		private readonly bool[] walkable;

		public NavGridRegion(Vector3 origin, int xCells, int zCells, float xCellSize, float zCellSize, bool[] walkable)
		{
			this.origin = origin;
			this.xCells = xCells;
			this.zCells = zCells;
			this.xCellSize = xCellSize;
			this.zCellSize = zCellSize;
			this.walkable = walkable;
		}

		public int CellCount
		{
			get { return this.xCells * this.zCells; }
		}

		public float XCellSize
		{
			get { return this.xCellSize; }
		}

		public float ZCellSize
		{
			get { return this.zCellSize; }
		}

		public float HalfXCellSize
		{
			get { return this.xCellSize / 2f; }
		}

		public float HalfZCellSize
		{
			get { return this.zCellSize / 2f; }
		}

		public float XTraversalCost
		{
			get { return this.xCellSize; }
		}

		public float ZTraversalCost
		{
			get { return this.zCellSize; }
		}

		public float DiagonalTraversalCost
		{
			get { return Mathf.Sqrt(this.xCellSize * this.xCellSize + this.zCellSize * this.zCellSize); }
		}

		/// <summary>Whether the region spans the position's x and z.</summary>
		public bool Spans(Vector3 position)
		{
			int x = Mathf.FloorToInt((position.x - this.origin.x) / this.xCellSize);
			int z = Mathf.FloorToInt((position.z - this.origin.z) / this.zCellSize);
			return x >= 0 && x < this.xCells && z >= 0 && z < this.zCells;
		}

		public float SurfaceHeight(Vector3 position)
		{
			return this.origin.y;
		}

		/// <summary>The walkable cell at the position's x and z, or -1 if it is outside or blocked.</summary>
		public int FindCell(Vector3 position)
		{
			int x = Mathf.FloorToInt((position.x - this.origin.x) / this.xCellSize);
			int z = Mathf.FloorToInt((position.z - this.origin.z) / this.zCellSize);
			int cell = CellAt(x, z);
			return cell >= 0 && this.walkable[cell] ? cell : -1;
		}

		/// <summary>Whether the position's x and z lie in a walkable cell of this region.</summary>
		public bool IsPerfectlyWalkable(Vector3 position)
		{
			return FindCell(position) >= 0;
		}

		/// <summary>The centre of a cell, on the surface.</summary>
		public Vector3 GetPositionForCell(int cell)
		{
			int x = cell % this.xCells;
			int z = cell / this.xCells;
			return new Vector3(this.origin.x + (x + 0.5f) * this.xCellSize, this.origin.y, this.origin.z + (z + 0.5f) * this.zCellSize);
		}

		/// <summary>
		/// The cell's eight neighbours: the neighbour's cell in this region, -1 if it is blocked (a diagonal also
		/// when either cell beside it is blocked), -2 if it lies outside this region.
		/// </summary>
		public void GetNeighbors(int cell, out int zPlus, out int xPlus, out int zMinus, out int xMinus, out int zPlusXPlus, out int zMinusXPlus, out int zPlusXMinus, out int zMinusXMinus)
		{
			int x = cell % this.xCells;
			int z = cell / this.xCells;
			zPlus = Neighbor(x, z + 1);
			xPlus = Neighbor(x + 1, z);
			zMinus = Neighbor(x, z - 1);
			xMinus = Neighbor(x - 1, z);
			zPlusXPlus = Diagonal(x + 1, z + 1, zPlus, xPlus);
			zMinusXPlus = Diagonal(x + 1, z - 1, zMinus, xPlus);
			zPlusXMinus = Diagonal(x - 1, z + 1, zPlus, xMinus);
			zMinusXMinus = Diagonal(x - 1, z - 1, zMinus, xMinus);
		}

		private int CellAt(int x, int z)
		{
			if (x < 0 || x >= this.xCells || z < 0 || z >= this.zCells)
			{
				return -1;
			}
			return z * this.xCells + x;
		}

		private int Neighbor(int x, int z)
		{
			int cell = CellAt(x, z);
			if (cell < 0)
			{
				return -2;
			}
			return this.walkable[cell] ? cell : -1;
		}

		private int Diagonal(int x, int z, int besideZ, int besideX)
		{
			if (besideZ == -1 || besideX == -1)
			{
				return -1;
			}
			return Neighbor(x, z);
		}
	}
}
