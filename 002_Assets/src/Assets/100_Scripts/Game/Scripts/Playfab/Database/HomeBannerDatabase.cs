/*
 * Registers the home_banners table and builds each HomeBannerData row through full binary
 * Deserialize.
 */
using System.IO;

internal sealed class HomeBannerDatabase : Database<HomeBannerDatabase, HomeBannerData>
{
	internal HomeBannerDatabase() : base("home_banners", 1) { }

	internal override DatabaseData Create(BinaryReader reader)
	{
		var d = new HomeBannerData();
		d.Deserialize(reader);
		return d;
	}
}
