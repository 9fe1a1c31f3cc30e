/*
 * Presents the grid regions held in navGridArray as one pathfinding graph with global node
 * indices, where each region's local cell indices are shifted by its nodeOffset. Node builds a
 * node's edges on demand from its eight grid neighbours, resolving neighbours outside the region
 * by quantizing a world position one cell away. It scales edge costs by the GraphModifier volumes
 * through ModifyForLocation. Built nodes go into a small ring cache that InitGraph must prepare
 * before Node is called. Quantize and Localize convert between world positions and global indices,
 * and the TryShortcut methods test whether a straight line between two nodes in one region stays
 * walkable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RAIN.Path
{
    public class NavGridMultiRegionGraph : PathGraph
    {
        public NavGridArray navGridArray;
        /// <summary>
        /// Volumes that block or reweight cells; when the list is empty every check against them is
        /// skipped and all cost multipliers stay 1.
        /// </summary>
        public List<RAIN.Path.Dynamic.GraphModifier> modifiers = new List<RAIN.Path.Dynamic.GraphModifier>();
        /// <summary>
        /// Vertical lift added to positions before region lookup and cell search in Quantize, and
        /// used as a second probe height in ModifyForLocation.
        /// </summary>
        public float stepUpHeight;

        /// <summary>
        /// Node count taken from navGridArray; only InitGraph sets it, so Size reports the count as
        /// of that call.
        /// </summary>
        private int mCount;
        private const int mLen = 18;
        /// <summary>
        /// Ring cache of the last 18 nodes built by Node; mCacheI is the slot the next built node
        /// overwrites, so the oldest entry is replaced first.
        /// </summary>
        private PathNode[] mCache = new PathNode[mLen];
        private int mCacheI;

        public NavGridMultiRegionGraph(NavGridArray navGridArray_)
        {
            this.navGridArray = navGridArray_;
        }

        public override void InitGraph()
        {
            this.mCount = this.navGridArray.GetNodeCount();
            for (int a = 0; a < mLen; a++)
            {
                // Fills every slot with a placeholder whose index -100 matches no real node
                // request, so Node can read NodeIndex from each slot without null checks; calling
                // Node before InitGraph would hit null slots.
                this.mCache[a] = new PathNode(-100);
            }
        }

        public override int Size
        {
            get
            {
                return this.mCount;
            }
        }

        /// <summary>
        /// Returns a cached node when one of the 18 slots holds the index. Cached nodes are
        /// returned as built, so their edges keep the modifier costs from when they were made until
        /// the slot is overwritten.
        /// </summary>
        public override PathNode Node(int index)
        {
            for (int a = 0; a < mLen; a++)
            {
                if (this.mCache[a].NodeIndex == index)
                {
                    return this.mCache[a];
                }
            }

            PathNode node = new PathNode(index);
            NavGridRegion region = this.navGridArray.LocateRegionForNode(index);
            // An index that no region covers yields null and is not cached.
            if (region == null)
            {
                return null;
            }

            Vector3 referencePosition = this.Localize(index);

            // opMult0 is this node's own cost multiplier; if a modifier marks the node unwalkable,
            // the whole block below is skipped and the node is still cached and returned with no
            // edges.
            float opMult0 = 1f;
            if (modifiers.Count == 0 || ModifyForLocation(referencePosition, out opMult0))
            {
                int xPlusNode;
                int xMinusNode;
                int zPlusNode;
                int zMinusNode;
                int zPlusXPlusNode;
                int zPlusXMinusNode;
                int zMinusXPlusNode;
                int zMinusXMinusNode;
                // GetNeighbors works on the region's local index and reports each of the eight
                // neighbours as a local index, -2, or another negative value. The blocks below
                // turn local indices into global ones by adding nodeOffset, resolve -2 by
                // quantizing the world point one cell over (which may land in another region or
                // give -1), and leave other negatives to be skipped.
                region.GetNeighbors(index - region.nodeOffset, out zPlusNode, out xPlusNode, out zMinusNode, out xMinusNode, out zPlusXPlusNode, out zMinusXPlusNode, out zPlusXMinusNode, out zMinusXMinusNode);

                // For example, with ZCellSize 0.5 and this node at z 10, the probe point is z 10.5
                // at the same x and y.
                if (zPlusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.z = referencePosition.z + region.ZCellSize;
                    zPlusNode = this.Quantize(position);
                }
                else if (zPlusNode >= 0)
                {
                    zPlusNode += region.nodeOffset;
                }
                if (zMinusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.z = referencePosition.z - region.ZCellSize;
                    zMinusNode = this.Quantize(position);
                }
                else if (zMinusNode >= 0)
                {
                    zMinusNode += region.nodeOffset;
                }
                if (xPlusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.x = referencePosition.x + region.XCellSize;
                    xPlusNode = this.Quantize(position);
                }
                else if (xPlusNode >= 0)
                {
                    xPlusNode += region.nodeOffset;
                }
                if (xMinusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.x = referencePosition.x - region.XCellSize;
                    xMinusNode = this.Quantize(position);
                }
                else if (xMinusNode >= 0)
                {
                    xMinusNode += region.nodeOffset;
                }
                if (zPlusXPlusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.x = referencePosition.x + region.XCellSize;
                    position.z = referencePosition.z + region.ZCellSize;
                    zPlusXPlusNode = this.Quantize(position);
                }
                else if (zPlusXPlusNode >= 0)
                {
                    zPlusXPlusNode += region.nodeOffset;
                }
                if (zMinusXPlusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.x = referencePosition.x + region.XCellSize;
                    position.z = referencePosition.z - region.ZCellSize;
                    zMinusXPlusNode = this.Quantize(position);
                }
                else if (zMinusXPlusNode >= 0)
                {
                    zMinusXPlusNode += region.nodeOffset;
                }
                if (zPlusXMinusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.x = referencePosition.x - region.XCellSize;
                    position.z = referencePosition.z + region.ZCellSize;
                    zPlusXMinusNode = this.Quantize(position);
                }
                else if (zPlusXMinusNode >= 0)
                {
                    zPlusXMinusNode += region.nodeOffset;
                }
                if (zMinusXMinusNode == -2)
                {
                    Vector3 position = referencePosition;
                    position.x = referencePosition.x - region.XCellSize;
                    position.z = referencePosition.z - region.ZCellSize;
                    zMinusXMinusNode = this.Quantize(position);
                }
                else if (zMinusXMinusNode >= 0)
                {
                    zMinusXMinusNode += region.nodeOffset;
                }

                // Each edge pair scales the region's base cost by the multiplier of the cell being
                // entered: the out edge uses the neighbour's multiplier and the in edge uses
                // opMult0. With ZTraversalCost 1, a neighbour under a modifier of 3 and this node
                // unmodified, the out edge costs 3 and the in edge 1.
                if (zPlusNode >= 0)
                {
                    float opMult1a = 1f;
                    if (modifiers.Count == 0 || ModifyForLocation(this.Localize(zPlusNode), out opMult1a))
                    {
                        node.AddEdgeOut(new PathEdge(index, zPlusNode, region.ZTraversalCost * opMult1a));
                        node.AddEdgeIn(new PathEdge(zPlusNode, index, region.ZTraversalCost * opMult0));

                        // Diagonals are tried only inside the branch of their z-side neighbour, so
                        // a diagonal is linked only when that orthogonal neighbour exists and is
                        // not unwalkable; the x-side neighbour is not consulted.
                        if (zPlusXMinusNode >= 0)
                        {
                            float opMult2 = 1f;
                            if (modifiers.Count == 0 || ModifyForLocation(this.Localize(zPlusXMinusNode), out opMult2))
                            {
                                node.AddEdgeOut(new PathEdge(index, zPlusXMinusNode, region.DiagonalTraversalCost * opMult2));
                                node.AddEdgeIn(new PathEdge(zPlusXMinusNode, index, region.DiagonalTraversalCost * opMult0));
                            }
                        }
                        if (zPlusXPlusNode >= 0)
                        {
                            float opMult2 = 1f;
                            if (modifiers.Count == 0 || ModifyForLocation(this.Localize(zPlusXPlusNode), out opMult2))
                            {
                                node.AddEdgeOut(new PathEdge(index, zPlusXPlusNode, region.DiagonalTraversalCost * opMult2));
                                node.AddEdgeIn(new PathEdge(zPlusXPlusNode, index, region.DiagonalTraversalCost * opMult0));
                            }
                        }
                    }
                }

                // Same pattern for the -z side and its two diagonals.
                if (zMinusNode >= 0)
                {
                    float opMult1a = 1f;
                    if (modifiers.Count == 0 || ModifyForLocation(this.Localize(zMinusNode), out opMult1a))
                    {
                        node.AddEdgeOut(new PathEdge(index, zMinusNode, region.ZTraversalCost * opMult1a));
                        node.AddEdgeIn(new PathEdge(zMinusNode, index, region.ZTraversalCost * opMult0));

                        if (zMinusXMinusNode >= 0)
                        {
                            float opMult2 = 1f;
                            if (modifiers.Count == 0 || ModifyForLocation(this.Localize(zMinusXMinusNode), out opMult2))
                            {
                                node.AddEdgeOut(new PathEdge(index, zMinusXMinusNode, region.DiagonalTraversalCost * opMult2));
                                node.AddEdgeIn(new PathEdge(zMinusXMinusNode, index, region.DiagonalTraversalCost * opMult0));
                            }
                        }
                        if (zMinusXPlusNode >= 0)
                        {
                            float opMult2 = 1f;
                            if (modifiers.Count == 0 || ModifyForLocation(this.Localize(zMinusXPlusNode), out opMult2))
                            {
                                node.AddEdgeOut(new PathEdge(index, zMinusXPlusNode, region.DiagonalTraversalCost * opMult2));
                                node.AddEdgeIn(new PathEdge(zMinusXPlusNode, index, region.DiagonalTraversalCost * opMult0));
                            }
                        }
                    }
                }

                // The x-side neighbours add only their own straight edges, since all four
                // diagonals were handled with the z sides.
                if (xPlusNode >= 0)
                {
                    float opMult1 = 1f;
                    if (modifiers.Count == 0 || ModifyForLocation(this.Localize(xPlusNode), out opMult1))
                    {
                        node.AddEdgeOut(new PathEdge(index, xPlusNode, region.XTraversalCost * opMult1));
                        node.AddEdgeIn(new PathEdge(xPlusNode, index, region.XTraversalCost * opMult0));
                    }
                }

                if (xMinusNode >= 0)
                {
                    float opMult1 = 1f;
                    if (modifiers.Count == 0 || ModifyForLocation(this.Localize(xMinusNode), out opMult1))
                    {
                        node.AddEdgeOut(new PathEdge(index, xMinusNode, region.XTraversalCost * opMult1));
                        node.AddEdgeIn(new PathEdge(xMinusNode, index, region.XTraversalCost * opMult0));
                    }
                }
            }

            // Nodes are cached even when they got no edges; the write index wraps from 17 back to
            // 0.
            this.mCache[this.mCacheI] = node;
            if (this.mCacheI + 1 >= mLen)
            {
                this.mCacheI = 0;
            }
            else
            {
                this.mCacheI++;
            }

            return node;
        }

        /// <summary>
        /// Tests each modifier against the position and against the position raised by
        /// stepUpHeight. Any intersecting unwalkable modifier returns false at once. Otherwise the
        /// multipliers of intersecting modifiers are summed and clamped to at least 1: none
        /// intersecting gives 1, multipliers 2 and 3 give 5, a lone 0.5 gives 1, so modifiers never
        /// make a cell cheaper than its base cost.
        /// </summary>
        private bool ModifyForLocation(Vector3 position, out float opMult)
        {
            Vector3 position1 = position;
            position1.y += stepUpHeight;
            opMult = 0f;
            foreach (RAIN.Path.Dynamic.GraphModifier gm in modifiers)
            {
                if (gm.Intersects(position) || gm.Intersects(position1))
                {
                    if (gm.unwalkable)
                    {
                        return false;
                    }
                    opMult += gm.multiplier;
                }
            }
            opMult = UnityEngine.Mathf.Max(1f, opMult);
            return true;
        }

        /// <summary>
        /// Applies stepUpHeight before locating the region and cell. Returns -1 when no region
        /// contains the raised point; a negative FindCell result is returned unchanged, and only a
        /// valid cell is shifted by nodeOffset into the global index space.
        /// </summary>
        public override int Quantize(Vector3 location)
        {
            Vector3 checkPosition = location;
            checkPosition.y += this.stepUpHeight;
            NavGridRegion region = this.navGridArray.LocateRegionForCoordinate(checkPosition);
            if (region == null)
            {
                return -1;
            }
            int nodeIndex = region.FindCell(checkPosition);
            if (nodeIndex >= 0)
            {
                nodeIndex += region.nodeOffset;
            }
            return nodeIndex;
        }

        /// <summary>
        /// Reverses the offset applied in Quantize by subtracting the region's nodeOffset to get
        /// the local cell. An index no region covers yields the zero vector, which callers such as
        /// Node and HeuristicCost receive as an ordinary position.
        /// </summary>
        public override Vector3 Localize(int nodeIndex)
        {
            Vector3 position = new Vector3();
            NavGridRegion region = this.navGridArray.LocateRegionForNode(nodeIndex);
            if (region != null)
            {
                position = region.GetPositionForCell(nodeIndex - region.nodeOffset);
            }
            return position;
        }

        /// <summary>
        /// Returns null for a null or empty node list; otherwise wraps an array of the list's
        /// indices in a SimplePath with the given cost.
        /// </summary>
        public override PathBase CreatePath(List<int> nodes, float cost)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return null;
            }
            return new SimplePath(this, nodes.ToArray(), cost);
        }

        /// <summary>
        /// Uses the grid-only test when no modifiers exist; TryShortcutComplex adds the modifier
        /// checks.
        /// </summary>
        public bool TryShortcut(int startNode, int endNode)
        {
            if (modifiers.Count == 0)
            {
                return TryShortcutSimple(startNode, endNode);
            }
            return TryShortcutComplex(startNode, endNode);
        }

        /// <summary>
        /// Reports whether the straight line between two node positions in the same region has a
        /// one-cell-wide walkable band along it. A node paired with itself gives true; nodes in
        /// different regions give false, as does a pair where neither lies in any region, because
        /// toReturn stays false when both lookups give null.
        /// </summary>
        public bool TryShortcutSimple(int startNode, int endNode)
        {
            if (startNode == endNode)
            {
                return true;
            }
            bool toReturn = false;
            NavGridRegion startRegion = this.navGridArray.LocateRegionForNode(startNode);
            NavGridRegion endRegion = this.navGridArray.LocateRegionForNode(endNode);
            if (startRegion != endRegion)
            {
                return false;
            }
            if (startRegion != null)
            {
                toReturn = true;
                Vector3 startPosition = startRegion.GetPositionForCell(startNode - startRegion.nodeOffset);
                Vector3 endPosition = endRegion.GetPositionForCell(endNode - endRegion.nodeOffset);
                // The step signs point from start toward end on each axis, so the loops below walk
                // toward the end position whichever way it lies.
                float xStep = startRegion.XCellSize;
                if (startPosition.x > endPosition.x)
                {
                    xStep = -xStep;
                }
                float zStep = startRegion.ZCellSize;
                if (startPosition.z > endPosition.z)
                {
                    zStep = -zStep;
                }

                if (startPosition.x == endPosition.x)
                {
                    //purely vertical
                    float x = startPosition.x;
                    if (zStep > 0)
                    {
                        // Samples start half a step from the start position and continue until
                        // they pass the end. With ZCellSize 1, start z 0 and end z 3, samples fall
                        // at 0.5, 1.5 and 2.5; at each one the points half a cell to either side
                        // of the line must be perfectly walkable, with y passed as 0.
                        float z = startPosition.z + zStep / 2f;
                        while (z <= endPosition.z)
                        {
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                    else
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z >= endPosition.z)
                        {
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                }
                else
                {
                    //not purely vertical
                    float slope = (endPosition.z - startPosition.z) / (endPosition.x - startPosition.x);
                    // The line is z = slope * x + offset through both positions. It is sampled
                    // once per x step, checking half a z cell above and below, and once per z
                    // step, checking half an x cell left and right, so crossings on both axes are
                    // covered. From (0,0) to (2,2) with unit cells, slope is 1 and offset 0, and x
                    // samples 0.5 and 1.5 give z 0.5 and 1.5.
                    float offset = startPosition.z - slope * startPosition.x;
                    if (xStep > 0)
                    {
                        float x = startPosition.x + xStep / 2f;
                        while (x <= endPosition.x)
                        {
                            float z = slope * x + offset;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z - startRegion.HalfZCellSize)) || !startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z + startRegion.HalfZCellSize)))
                            {
                                return false;
                            }
                            x += xStep;
                        }
                    }
                    else
                    {
                        float x = startPosition.x + xStep / 2f;
                        while (x >= endPosition.x)
                        {
                            float z = slope * x + offset;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z - startRegion.HalfZCellSize)) || !startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z + startRegion.HalfZCellSize)))
                            {
                                return false;
                            }
                            x += xStep;
                        }
                    }

                    // When both positions share z, slope is 0 and zStep is positive, so the first
                    // sample already lies past the end and this loop never runs, which keeps the
                    // division by slope from executing.
                    if (zStep > 0)
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z <= endPosition.z)
                        {
                            float x = (z - offset) / slope;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                    else
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z >= endPosition.z)
                        {
                            float x = (z - offset) / slope;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Uses the same sampling as TryShortcutSimple, but each sample point, placed at the
        /// region's surface height there, must also pass ModifyForLocation. An unwalkable modifier
        /// on the line fails the shortcut, while cost multipliers are read into dummy and ignored,
        /// so a costly but walkable area does not block it.
        /// </summary>
        public bool TryShortcutComplex(int startNode, int endNode)
        {
            if (startNode == endNode)
            {
                return true;
            }
            bool toReturn = false;
            NavGridRegion startRegion = this.navGridArray.LocateRegionForNode(startNode);
            NavGridRegion endRegion = this.navGridArray.LocateRegionForNode(endNode);
            if (startRegion != endRegion)
            {
                return false;
            }
            if (startRegion != null)
            {
                toReturn = true;
                Vector3 startPosition = startRegion.GetPositionForCell(startNode - startRegion.nodeOffset);
                Vector3 endPosition = endRegion.GetPositionForCell(endNode - endRegion.nodeOffset);
                float xStep = startRegion.XCellSize;
                if (startPosition.x > endPosition.x)
                {
                    xStep = -xStep;
                }
                float zStep = startRegion.ZCellSize;
                if (startPosition.z > endPosition.z)
                {
                    zStep = -zStep;
                }

                float dummy;
                if (startPosition.x == endPosition.x)
                {
                    //purely vertical
                    float x = startPosition.x;
                    if (zStep > 0)
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z <= endPosition.z)
                        {
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            // SurfaceHeight supplies the y at which modifier volumes are tested,
                            // since the walkability samples above use y 0.
                            if (!ModifyForLocation(new Vector3(x - startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x - startRegion.HalfXCellSize, 0f, z)), z), out dummy) ||
                                            !ModifyForLocation(new Vector3(x + startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x + startRegion.HalfXCellSize, 0f, z)), z), out dummy))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                    else
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z >= endPosition.z)
                        {
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            if (!ModifyForLocation(new Vector3(x - startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x - startRegion.HalfXCellSize, 0f, z)), z), out dummy) ||
                                            !ModifyForLocation(new Vector3(x + startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x + startRegion.HalfXCellSize, 0f, z)), z), out dummy))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                }
                else
                {
                    //not purely vertical
                    float slope = (endPosition.z - startPosition.z) / (endPosition.x - startPosition.x);
                    float offset = startPosition.z - slope * startPosition.x;
                    if (xStep > 0)
                    {
                        float x = startPosition.x + xStep / 2f;
                        while (x <= endPosition.x)
                        {
                            float z = slope * x + offset;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z - startRegion.HalfZCellSize)) || !startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z + startRegion.HalfZCellSize)))
                            {
                                return false;
                            }
                            // The modifier probes use the same two offset points as the
                            // walkability check just above.
                            if (!ModifyForLocation(new Vector3(x, startRegion.SurfaceHeight(new Vector3(x, 0f, z - startRegion.HalfZCellSize)), z - startRegion.HalfZCellSize), out dummy) ||
                                            !ModifyForLocation(new Vector3(x, startRegion.SurfaceHeight(new Vector3(x, 0f, z + startRegion.HalfZCellSize)), z + startRegion.HalfZCellSize), out dummy))
                            {
                                return false;
                            }
                            x += xStep;
                        }
                    }
                    else
                    {
                        float x = startPosition.x + xStep / 2f;
                        while (x >= endPosition.x)
                        {
                            float z = slope * x + offset;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z - startRegion.HalfZCellSize)) || !startRegion.IsPerfectlyWalkable(new Vector3(x, 0f, z + startRegion.HalfZCellSize)))
                            {
                                return false;
                            }
                            if (!ModifyForLocation(new Vector3(x, startRegion.SurfaceHeight(new Vector3(x, 0f, z - startRegion.HalfZCellSize)), z - startRegion.HalfZCellSize), out dummy) ||
                                            !ModifyForLocation(new Vector3(x, startRegion.SurfaceHeight(new Vector3(x, 0f, z + startRegion.HalfZCellSize)), z + startRegion.HalfZCellSize), out dummy))
                            {
                                return false;
                            }
                            x += xStep;
                        }
                    }

                    if (zStep > 0)
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z <= endPosition.z)
                        {
                            float x = (z - offset) / slope;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            if (!ModifyForLocation(new Vector3(x - startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x - startRegion.HalfXCellSize, 0f, z)), z), out dummy) ||
                                            !ModifyForLocation(new Vector3(x + startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x + startRegion.HalfXCellSize, 0f, z)), z), out dummy))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                    else
                    {
                        float z = startPosition.z + zStep / 2f;
                        while (z >= endPosition.z)
                        {
                            float x = (z - offset) / slope;
                            if (!startRegion.IsPerfectlyWalkable(new Vector3(x - startRegion.HalfXCellSize, 0f, z)) || !startRegion.IsPerfectlyWalkable(new Vector3(x + startRegion.HalfXCellSize, 0f, z)))
                            {
                                return false;
                            }
                            if (!ModifyForLocation(new Vector3(x - startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x - startRegion.HalfXCellSize, 0f, z)), z), out dummy) ||
                                            !ModifyForLocation(new Vector3(x + startRegion.HalfXCellSize, startRegion.SurfaceHeight(new Vector3(x + startRegion.HalfXCellSize, 0f, z)), z), out dummy))
                            {
                                return false;
                            }
                            z += zStep;
                        }
                    }
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Straight-line world distance between the two node positions; an index no region covers
        /// localizes to the origin, so the distance is then measured from there.
        /// </summary>
        public override float HeuristicCost(int fromNodeIndex, int toNodeIndex)
        {
            return (this.Localize(fromNodeIndex) - this.Localize(toNodeIndex)).magnitude;
        }
    }
}
