using UnityEngine;

/// <summary>
/// ステータス欄のメンテナンス予告の帯.
/// <para>Written from its callers: MenuStatusUserDataGauge makes it for the first maintenance to show in the menu and
/// sets it again when that maintenance's start changes (Init with the start, the kind and the atlas;
/// maintenanceTime). It shows the time left until the start (MenuUtility.GetRestTimeString).</para>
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
