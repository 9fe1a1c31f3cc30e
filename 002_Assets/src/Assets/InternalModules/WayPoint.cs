/*
 * Holds one node of the route graph that PathManager searches. Setup turns the RAIN Waypoint or
 * WaypointGizmo neighbor objects on the same GameObject into links to their WayPoint components.
 * The fields g, h and pathParentPoint are per-search scratch data that PathManager's A* resets,
 * fills through CalcCost and reads through GStarCost, TotalCost and PathParentPoint.
 * WayPointGizmos draws the node and its links in the scene view and removes itself once play
 * starts.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// WayPoint
/// PathManager.cs から利用される移動予定経路情報を収める WayPoint 用のクラス
/// </summary>
internal class WayPoint : MonoBehaviour
{
	/// <summary>
	/// Replaced by Setup when a RAIN component is present; otherwise the serialized list is kept.
	/// </summary>
	[SerializeField]
	private List<WayPoint>	links;

	//	A-star 計算用パラメータ
	private int				g;
	private int				h;
	private WayPoint		pathParentPoint;


	/// <summary>
	/// SetUpで設定した Link情報
	/// </summary>
	internal List<WayPoint>	Links
	{
		get{ return links; }
	}

	
	/// <summary>
	/// 計算に使用する一時情報
	/// 親の WayPoint
	/// </summary>
	internal WayPoint		PathParentPoint
	{
		set{ pathParentPoint = value; }	//	計算用に外部から set 可能
		get{ return pathParentPoint; }
	}


	/// <summary>
	/// 開始地点からの累積Cost
	/// </summary>
	internal int	GStarCost
	{
		get{ return g; }
	}


	/// <summary>
	/// 累積Cost と目的地までのCost を合わせた評価値
	/// </summary>
	internal int	TotalCost
	{
		get{ return ( g + h ); }
	}


	/// <summary>
	/// 初期化
	/// </summary>
	internal void Setup()
	{
		RAIN.Path.Waypoint	waypoint = this.gameObject.GetComponent<RAIN.Path.Waypoint>();
		RAIN.Path.WaypointGizmo gizmo = this.gameObject.GetComponent<RAIN.Path.WaypointGizmo>();
		if( waypoint != null || gizmo != null )
		{
			List<GameObject> neighbors = null;
			if( waypoint != null )
			{
				// When both RAIN components exist, neighbors are taken from the Waypoint.
				neighbors = waypoint.neighbors;
			}
			else
			{
				neighbors = gizmo.neighbors;
			}
			List<WayPoint> newLinks = new List<WayPoint>();
			if( neighbors != null )
			{
				foreach( GameObject neighbor in neighbors )
				{
					// A neighbor without a WayPoint component adds a null entry, which
					// PathManager's search and gizmo drawing skip.
					newLinks.Add( neighbor.GetComponent<WayPoint>() );
				}
			}	
			links = newLinks;
		}
	}

	
	/// <summary>
	/// パラメータをリセット
	/// </summary>
	internal void ResetParam()
	{
		g = 0;
		h = 0;
		pathParentPoint = null;
	}


	/// <summary>
	/// 指定した目的地点への Cost(直線距離の二乗)を計算して返す
	/// </summary>
	private int CalcCostFromPoint(WayPoint targetPoint)
	{
		int result = 0;
		if( targetPoint != null )
		{
			// Example: an offset of (3,0,4) gives 25; fractional parts are dropped by the int
			// cast.
			result = (int)( targetPoint.transform.position - this.transform.position ).sqrMagnitude;
		}
		return result;
	}


	/// <summary>
	/// A-Star 計算用リストの評価値計算
	/// </summary>
	internal void CalcCost(WayPoint goalPoint)
	{
		//	計算前に値をリセット
		g = 0;
		h = 0;

		//	親ポイントから自身までのコスト(直線距離)
		if( pathParentPoint != null )
		{
			//	( 親から自身までのコスト + 開始地点からの累積コスト )
			g = pathParentPoint.GStarCost + CalcCostFromPoint( pathParentPoint );
		}
		//	自身であるWayPointから最終目的地までのコスト(直線距離)
		if( goalPoint != null )
		{
			h = CalcCostFromPoint( goalPoint );
		}
	}


	/// <summary>
	/// 親の値を仮計算に使用して、
	///	A-Star 計算用経路情報Total評価値計算を行う
	/// </summary>
	internal int GetTempTotalCost(WayPoint parentPoint, WayPoint goalPoint)
	{
		// Same formula as CalcCost but without storing, so the search can compare a candidate
		// parent before committing to it.
		int g = 0;
		int h = 0;

		//	指定された親ポイントから自身までのコスト(直線距離)
		if( parentPoint != null )
		{
			//	( 親から自身までのコスト + 開始地点からの累積コスト )
			g = parentPoint.GStarCost + CalcCostFromPoint( parentPoint );
		}
		//	自身であるWayPointから最終目的地までのコスト(直線距離)
		if( goalPoint != null )
		{
			h = CalcCostFromPoint( goalPoint );
		}

		return ( g + h );
	}
}

/// <summary>
/// WayPointGizmos
/// WayPoint のデバックモードシーンビュー表示用クラス
/// </summary>
internal class WayPointGizmos : MonoBehaviour
{
	[SerializeField]
	private Color	gizmosColor = new Color( Color.blue.r, Color.blue.g, Color.blue.b, 0.5f );
	[SerializeField]
	private	float	gizmosRadius = 0.5f;


	/// <summary>
	/// Runs when play starts, and DestroyImmediate removes the component so it draws nothing in
	/// play mode.
	/// </summary>
	private void Awake()
	{
		//	実行開始したら表示はいらないので削除しておく
		if( Application.isPlaying )
		{
			DestroyImmediate( this );
		}
	}


	private void OnDrawGizmos()
	{
		// Disabled components and inactive objects draw nothing.
		if( !this.enabled ) return;
		if( !this.gameObject.activeSelf ) return;

		DrawWayPointSphere();
	}

	
	private void OnDrawGizmosSelected()
	{
		if( !this.enabled ) return;
		if( !this.gameObject.activeSelf ) return;

		// Link lines are drawn only while the object is selected, while the sphere is drawn at all
		// times.
		DrawWayPointLinksLine();
	}


	/// <summary>
	/// WayPoint の可視化用球体表示
	/// </summary>
	private void DrawWayPointSphere()
	{
		Gizmos.color = gizmosColor;
		Gizmos.DrawSphere( this.transform.position, gizmosRadius );
	}


	/// <summary>
	/// WayPointGizmo の可視化用リンク線表示
	/// </summary>
	private void DrawWayPointLinksLine()
	{
		Gizmos.color = gizmosColor;
		// The lines come from the WayPoint on the same object, so they appear only once its links
		// are filled.
		WayPoint waypoint = GetComponent<WayPoint>();
		if( waypoint != null )
		{
			List<WayPoint> links = waypoint.Links;
			if( links != null )
			{
				foreach( WayPoint point in links )
				{
					if( point != null )
					{
						Gizmos.DrawLine( this.transform.position, point.transform.position );
					}
				}
			}
		}
	}
}
