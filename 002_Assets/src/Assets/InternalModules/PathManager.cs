/*
 * Moves an NPC along a route through a graph of WayPoint children. Setup scans the given
 * collection object, attaches a WayPoint to each child that carries a RAIN Waypoint or
 * WaypointGizmo, then builds each point's links and the shared wayPoints list, so it must run
 * before any lookup or route call. MoveInit snaps the NPC and the goal to their nearest points,
 * runs an A* search over the links, and turns the result into a list of positions, optionally
 * dropping corners that a straight, collision-free line can skip. MoveUpdate is then called each
 * frame to turn toward and step to movePath[movePathIndex] until the last position is reached.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// PathManager
/// NPC 移動制御を担うクラス
/// 移動予定経路の計算も行う
/// AIAttack.cs を経由しての利用を想定
/// </summary>
sealed internal class PathManager : MonoBehaviour
{
	[SerializeField]
	private GameObject		wayPointCollection;			//	WayPoint GameObject(WayPoint + Waypoint or WayPoint + WaypointGizmo)の格納場所名
	/// <summary>
	/// Filled only by Setup and stays null when no child of the collection carries a WayPoint.
	/// </summary>
	private List<WayPoint>	wayPoints;					//	WayPoint 情報リスト

	/// <summary>
	/// Positions still to visit, in order; the NPC's own starting position is never included.
	/// </summary>
	private List<Vector3>	movePath;					//	RAIN.Path.Waypoint を用いた移動予定経路情報
	/// <summary>
	/// Index into movePath of the position currently being approached; IsMoveEnd also treats an
	/// index past the end as finished.
	/// </summary>
	private int				movePathIndex;				//	現在の移動予定経路情報のインデックス値
	private bool			isMoveEnd;					//	移動が終了したか


	/// <summary>
	/// 初期化
	/// NPC GameObject情報セットアップ時に呼ばれる
	/// </summary>
	internal void Setup()
	{
		// Uses the collection assigned in the inspector.
		Setup( wayPointCollection );
	}

	
	/// <summary>
	/// セットアップ処理
	/// </summary>
	internal void Setup( GameObject wayPointCollection )
	{
		this.wayPointCollection = wayPointCollection;

		//	WayPoint GameObject(Waypoint + Waypoint or Waypoint + WaypointGizmo) に対して WayPointコンポーネントを付ける
		foreach( Transform transform in wayPointCollection.transform )
		{
			GameObject gameObject = transform.gameObject;
			WayPoint target = gameObject.GetComponent<WayPoint>();
			// Children that already have a WayPoint are left as they are, and children with
			// neither RAIN component get nothing and are ignored below.
			if( target == null )
			{
				RAIN.Path.Waypoint point = gameObject.GetComponent<RAIN.Path.Waypoint>();
				RAIN.Path.WaypointGizmo gizmo = gameObject.GetComponent<RAIN.Path.WaypointGizmo>();
				if( ( point != null )||( gizmo != null ) )
				{
					gameObject.AddComponent<WayPoint>();	
				}
			}
		}

		//	WayPoint情報の構築
		foreach( Transform transform in wayPointCollection.transform )
		{
			// This second pass runs only after every child has its WayPoint, because
			// WayPoint.Setup resolves each RAIN neighbor to its WayPoint component and would
			// otherwise record null links.
			WayPoint target = transform.gameObject.GetComponent<WayPoint>();
			if( target != null )
			{
				target.Setup();
		
				if( wayPoints == null ) wayPoints = new List<WayPoint>();
				wayPoints.Add( target );
			}
		}
	}


	/// <summary>
	/// 名前から WayPoint を取得する
	/// </summary>
	internal WayPoint GetWayPointFromName(string name)
	{
		WayPoint result = null;
		foreach( WayPoint point in wayPoints )
		{
			// Exact match on the GameObject name; the first match in list order wins, and null is
			// returned when none matches.
			if( point.gameObject.name == name )
			{
				result = point;
				break;
			}
		}
		return result;
	}

	
	/// <summary>
	/// 指定した文字列を含んでいない名前から WayPoint を取得する
	/// </summary>
	internal List<WayPoint> GetWayPointListFromNameNotContain(string name)
	{
		List<WayPoint> result = new List<WayPoint>();
		foreach( WayPoint point in wayPoints )
		{
			// Keeps points whose name does not contain the text; an empty string is found at index
			// 0 of every name, so it yields an empty list.
			if( point.gameObject.name.IndexOf( name ) < 0 )
			{
				result.Add( point );
			}
		}
		return result;
	}


	/// <summary>
	/// 指定した地点から一番近い WayPoint を取得する
	/// </summary>
	internal WayPoint GetNearestWayPointFromPosition(Vector3 position)
	{
		WayPoint result = null;
		float sqrDistance = 0f;
		foreach( WayPoint point in wayPoints )
		{
			Vector3 vec = position - point.transform.position;
			float sqrMagnitude = vec.sqrMagnitude;
			// The first point is taken unconditionally, after which only a strictly smaller
			// squared distance replaces it, so ties keep the earlier point; squared lengths avoid
			// a square root without changing the order.
			if( ( result == null )||( sqrMagnitude < sqrDistance ) )
			{
				result = point;
				sqrDistance = sqrMagnitude;
			}
		}
		return result;
	}

	
	/// <summary>
	/// ランダムに WayPointを取得する
	/// </summary>
	internal WayPoint GetRandomWayPoint()
	{
		// Random.Range with int arguments excludes the upper bound, so every index from 0 to
		// Count-1 can be picked.
		int idx = Random.Range( 0, wayPoints.Count );
		return wayPoints[idx];
	}


	/// <summary>
	/// 指定したWayPointをリンク情報と WayPoint 情報リストから削除する
	/// </summary>
	internal void RemoveWayPoint(WayPoint removePoint)
	{
		if( removePoint != null )
		{
			foreach( WayPoint point in wayPoints )
			{
				if( point.Links != null )
				{
					foreach( WayPoint link in point.Links )
					{
						if( link == removePoint )
						{
							// The break is needed because removing from a list while enumerating
							// it would invalidate the enumerator; only the first matching link per
							// point is removed.
							point.Links.Remove( link );
							break;
						}
					}
				}
			}
			foreach( WayPoint point in wayPoints )
			{
				if( point == removePoint )
				{
					wayPoints.Remove( point );
					break;
				}
			}
		}
	}


	/// <summary>
	/// 指定した地点までの目的地移動経路を生成
	/// </summary>
	internal void MoveInit(Vector3 goalPos, bool isOptimization)
	{
		// The goal point only steers the search; goalPos is kept so the route can end at the exact
		// requested position.
		WayPoint goalPoint = GetNearestWayPointFromPosition(goalPos);
		MoveInit(goalPoint, goalPos, isOptimization);
	}


	/// <summary>
	/// 指定した WayPoint までの目的地移動経路を生成
	/// </summary>
	internal void MoveInit(WayPoint goalPoint, bool isOptimization)
	{
		Vector3 goalPos = goalPoint.transform.position;
		MoveInit(goalPoint, goalPos, isOptimization);
	}


	/// <summary>
	/// 指定した地点までの目的地移動経路を生成
	/// </summary>
	/// <remarks>
	/// 目的地の地形に沿わせるためgoalPosを指定
	/// </remarks>
	internal void MoveInit(WayPoint goalPoint, Vector3 goalPos, bool isOptimization)
	{
		// The route starts from the point nearest to where the NPC stands now.
		WayPoint startPoint = GetNearestWayPointFromPosition(this.transform.position);
		List<WayPoint> newPath = null;
		if( startPoint != null && goalPoint != null )
		{
			//	開始地点から目的地までの経路を算出
			newPath = AStarCalcPath(startPoint, goalPoint);
		}

		//	現在の経路をクリア
		if( movePath == null ) movePath = new List<Vector3>();
		// Old route state is cleared before the result is checked, so a failed search leaves an
		// empty path with isMoveEnd set.
		movePath.Clear();
		movePathIndex = 0;
		isMoveEnd = false;

		if( newPath != null )
		{
			//	現在地と目的地を結ぶ経路を生成
			List<Vector3> newMovePath = new List<Vector3>();
			// The current position is prepended only when the NPC is not exactly on the start
			// point, so newMovePath[0] is always where movement begins.
			if( this.transform.position != startPoint.transform.position )
			{
				newMovePath.Add( this.transform.position );
			}
			foreach( WayPoint path in newPath )
			{
				if( path != null )
				{
					newMovePath.Add( path.transform.position );
				}
			}
			// The exact goal is appended when it differs from its nearest point, giving a final
			// leg off the graph.
			if( goalPos != goalPoint.transform.position )
			{
				newMovePath.Add( goalPos );
			}

			//	最適化を行わない場合
			if( !isOptimization )
			{
				// Starts at 1 to skip the starting position. Example: current position A, search
				// result W1,W2,W3 and goal G off W3 give [A,W1,W2,W3,G] and a route of W1,W2,W3,G.
				for( int i = 1; i < newMovePath.Count; i++ )
				{
					movePath.Add( newMovePath[i] );
				}
			}
			//	最適化を行う場合
			else
			{
				//	スタートからゴールに向かって、
				Vector3 startPos = newMovePath[0];
				// Each candidate i is tested for a clear straight line from the last kept
				// position; when blocked, point i-1 becomes a corner and the new line start.
				// Example: from A, if A to W2 is clear but A to W3 hits a collider, W2 is kept and
				// the next test runs from W2.
				for( int i = 2; i < newMovePath.Count; i++ )
				{
					Vector3 start = startPos;
					Vector3 goal = newMovePath[i];

					// Without a CharacterController only the centre line is tested, because both
					// offsets stay zero and their checks are skipped.
					CharacterController controller = this.GetComponent<CharacterController>();
					//	NPC を包含するポリゴンを生成
					Vector3 offset1 = Vector3.zero;
					Vector3 offset2 = Vector3.zero;
					if( controller != null )
					{
						Vector3 vec = ( goal - start );
						// Rotating the local right axis onto the travel direction places the two
						// offset lines one controller radius to either side, so the whole body
						// width is tested.
						Quaternion rot = Quaternion.FromToRotation( Vector3.forward, vec.normalized );
						offset1 = rot * new Vector3( controller.radius, 0f, 0f );
						offset2 = rot * new Vector3( -controller.radius, 0f, 0f );
					}
	
					//	一個進めた所まで直線で進めるかどうかチェックして、
					//	進めなかったら movePath に組み込む
					if( CollisionHitCheck( start, goal, 0.1f ) ||
					    ( offset1 != Vector3.zero && CollisionHitCheck( start + offset1, goal + offset1, 0.1f ) ) ||
					    ( offset2 != Vector3.zero && CollisionHitCheck( start + offset2, goal + offset2, 0.1f ) ) )
					{
						movePath.Add( newMovePath[i-1] );
						startPos = newMovePath[i-1];
					}
				}

				// The final position is appended in every case, since the loop only ever adds
				// corners before it.
				movePath.Add( newMovePath[newMovePath.Count-1] );
				
			}		
		}
		else
		{
			isMoveEnd = true;
		}
	}
	

	/// <summary>
	/// 移動更新
	/// </summary>
	internal void MoveUpdate(float moveSpeed, float rotTime, float notGoalEndDistance, float goalEndDistance, float deltaTime)
	{
		if( !IsMoveEnd() )
		{
			// True when the point being approached is the last one, which selects goalEndDistance
			// and ends movement instead of advancing.
			bool isGoalPath = ( movePathIndex >= movePath.Count - 1 );

			//	回転処理
			Vector3 pos = movePath[movePathIndex];
			Vector3 vec = pos - this.transform.position;
			Quaternion lookRotation = Quaternion.LookRotation( vec );
			float goalRadian = lookRotation.eulerAngles.y;
			float deltaRadian = Mathf.DeltaAngle( this.transform.eulerAngles.y, goalRadian );
			// Turning speed is a share of the remaining angle, so turning slows as it nears the
			// target. Example: 90 degrees left, rotTime 0.5 and deltaTime 0.02 give 90 / 0.5 *
			// 0.02 = 3.6 degrees this frame.
			float angularVelocity = Mathf.Abs( deltaRadian ) / rotTime * deltaTime;	//	回転時間から角速度を算出する
			float nextRadian = Mathf.MoveTowardsAngle( this.transform.eulerAngles.y, goalRadian, angularVelocity );
			this.transform.eulerAngles = new Vector3( this.transform.eulerAngles.x, nextRadian, this.transform.eulerAngles.z );

			//	移動処理
			float moveMagnitude = ( moveSpeed * deltaTime );
			// Movement follows the new facing rather than heading straight at the point, so the
			// NPC moves along a curve while it turns.
			Vector3 moveVec = this.transform.forward * moveMagnitude;
			CharacterController characterController = this.gameObject.GetComponent<CharacterController>();
			if( characterController != null )
			{
				// Move lets the controller collide with the map; the extra downward Move that
				// follows keeps the NPC on the ground.
				characterController.Move( moveVec );

				//	中から落ちる対策
				characterController.Move( Vector3.down * 2f );
			}
			else
			{
				this.transform.position += moveVec;
			}

			//	移動が終了したかどうかのチェック
			Vector3 targetVec = pos - this.transform.position;
			// Height is ignored so a point slightly above or below the ground still counts as
			// reached.
			targetVec.y = 0f;
			float endDistance = notGoalEndDistance;
			if( isGoalPath )
			{
				endDistance = goalEndDistance;
			}
			//	1 フレーム進行では超えられない最低距離
			if( endDistance < moveMagnitude + 0.1f )
			{
				endDistance = moveMagnitude + 0.1f;
			}
			if( targetVec.sqrMagnitude <= endDistance * endDistance )
			{
				if( isGoalPath )
				{
					isMoveEnd = true;
				}
				else
				{
					movePathIndex++;
				}
			}
		}
	}


	/// <summary>
	/// 現在の移動経路の最後尾への移動中かどうか(まだ到着待ちの状態か)
	/// </summary>
	internal bool IsMoveNextEndPath()
	{
		if( !IsMoveEnd() )
		{
			// After the final point is reached isMoveEnd is true, so this returns false again.
			return ( movePathIndex >= movePath.Count - 1 );
		}
		return false;
	}


	/// <summary>
	/// 次の移動予定地点までの距離
	/// </summary>
	internal float GetMoveNextPosDistance()
	{
		if( !IsMoveEnd() )
		{
			Vector3 pos = movePath[movePathIndex];
			return ( pos - this.transform.position ).magnitude;
		}
		return 0f;
	}



	/// <summary>
	/// 現在の移動経路を進み終えたかどうか
	/// </summary>
	internal bool IsMoveEnd()
	{
		// A null path, a flagged end and an index past the last position all count as finished,
		// which guards every indexed access in the methods above.
		return ( isMoveEnd || movePath == null || !( movePathIndex < movePath.Count ) );
	}
	

	/// <summary>
	/// 指定した地点から、指定した地点まで移動出来るかどうかを当たり判定のある Collider をチェックして求める
	/// </summary>
	private bool CollisionHitCheck(Vector3 rayStartPos, Vector3 rayEndPos, float heightOffset)
	{
		bool isHit = false;

		GameObject collisionRoot = MapManager.GetMapCollisionRoot();
		// All colliders under the map collision root are gathered on each call.
		Collider[] colliders = collisionRoot.GetComponentsInChildren<Collider>();
		Vector3 endVec = ( rayEndPos - rayStartPos );
		float magnitude = endVec.magnitude;
		// A zero-length segment reports no hit.
		if( magnitude > 0 )
		{
			// The ray starts heightOffset above the given start; the callers in this class pass
			// 0.1.
			Ray ray = new Ray( rayStartPos + new Vector3( 0f, heightOffset, 0f ), endVec.normalized );
			RaycastHit hitInfo;
			foreach( Collider collider in colliders )
			{
				// Collider.Raycast tests only that collider, and the limit of magnitude stops the
				// test at the segment's end.
				if( collider.Raycast( ray, out hitInfo, magnitude ) )
				{
					isHit = true;
					break;
				}
			}
		}

		return isHit;
	}


	/// <summary>
	/// DebugLog表示用String
	/// </summary>
	internal string MoveDebugLogText()
	{
		string logString = string.Empty;
		if( !IsMoveEnd() )
		{
			// Shows the current index next to the last valid index.
			logString = "PathIndex = " + movePathIndex + "  (Max: " + (movePath.Count - 1) + ")" + "\n";
		}
		return logString;
	}


	/// <summary>
	/// 指定した地点から指定した地点までの最短経路を A-Star で計算する
	/// </summary>
	private List<WayPoint> AStarCalcPath(WayPoint startPoint, WayPoint goalPoint)
	{
		bool resultExist = false;
		List<WayPoint> openPoints = new List<WayPoint>();
		List<WayPoint> closedPoints = new List<WayPoint>();

		//	パラメータをリセット
		foreach( WayPoint point in wayPoints )
		{
			// Costs and parents live on the shared WayPoint objects, so values left by an earlier
			// search must be cleared first.
			point.ResetParam();
		}

		if( startPoint != null && goalPoint != null )
		{
			startPoint.PathParentPoint = null;
			startPoint.CalcCost( goalPoint );
			openPoints.Add( startPoint );
	
			while( openPoints.Count > 0 )
			{
				// Picks the open point with the lowest g+h; null is returned only if every open
				// cost is int.MaxValue or more.
				WayPoint point = GetBestWayPoint( openPoints );
				if( point == null ) break;  //	途中で経路が途切れている（行き止まり）
				// The goal is tested when it is taken from the open list, not when it is first
				// discovered, so its parent chain holds the best cost found by then.
				if( point == goalPoint )
				{
					resultExist = true;
					break;
				}
	
				openPoints.Remove( point );
				closedPoints.Add( point );
	
				foreach( WayPoint link in point.Links )
				{
					if( link != null )
					{
						int newCost = link.GetTempTotalCost( point, goalPoint );
						// A point already open is re-parented only if reaching it through the
						// current point is cheaper.
						if( openPoints.Contains( link ) )
						{
							if( newCost < link.TotalCost )
							{
								link.PathParentPoint = point;
								link.CalcCost( goalPoint );
							}
						}
						else if( closedPoints.Contains( link ) )
						{
							// A closed point that becomes cheaper is moved back to the open list
							// so its neighbors can be updated as well.
							if( newCost < link.TotalCost )
							{
								link.PathParentPoint = point;
								link.CalcCost( goalPoint );
								closedPoints.Remove( link );
								openPoints.Add( link );
							}
						}
						else
						{
							link.PathParentPoint = point;
							link.CalcCost( goalPoint );
							openPoints.Add( link );
						}
					}
				}
			}
		}


		List<WayPoint> resultPath = null;
		if( resultExist )
		{
			resultPath = new List<WayPoint>();

			//	ゴールからたどる
			for( WayPoint point = goalPoint; point != null; point = point.PathParentPoint )
			{
				resultPath.Insert( 0, point );
			}
		}

		return resultPath;
	}
	

	/// <summary>
	/// 指定した WayPoint リストから最も評価の小さいWayPointを返す
	/// </summary>
	private WayPoint GetBestWayPoint(List<WayPoint> searchWayPoints)
	{
		WayPoint result = null;
		// Only a strictly lower cost replaces the current choice, so ties keep the earlier point
		// in the list.
		int cost = int.MaxValue;
		foreach( WayPoint p in searchWayPoints )
		{
			if( p.TotalCost < cost )
			{
				result = p;
				cost = p.TotalCost;
			}
		}
		return result;
	}
}
