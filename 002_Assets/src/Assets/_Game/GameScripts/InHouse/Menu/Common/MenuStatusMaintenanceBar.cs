using UnityEngine;

/// <summary>
/// ステータス欄のメンテナンス予告の帯.
/// </summary>
internal class MenuStatusMaintenanceBar : MonoBehaviour
{
	[SerializeField] private UILabel labelTime = null;
	[SerializeField] private UISprite spriteBase = null;

	private MaintenanceInfoCategory category = MaintenanceInfoCategory.Normal;

	/// <summary>予告しているメンテナンスの開始.</summary>
	internal UnixTimeForServer maintenanceTime { get; private set; }

	internal void Init(UnixTimeForServer startAt, MaintenanceInfoCategory category, UIAtlas atlas)
	{
		maintenanceTime = startAt;
		this.category = category;
		if (atlas != null)
		{
			spriteBase.atlas = atlas;
		}
		Renew();
	}

	void Update()
	{
		Renew();
	}

	private void Renew()
	{
		if (maintenanceTime == null)
		{
			return;
		}
		labelTime.text = MenuUtility.GetRestTimeString(maintenanceTime);
	}
}
