using System.Net.Http;
using System.Text;
using System.Text.Json;
using Xunit;

/// <summary>The game server stand-in starts on a free loopback port, answers there and refuses store receipts.</summary>
public class GameServerTests
{
	private static JsonElement Post(HttpClient client, string url, string body)
	{
		using (HttpResponseMessage response = client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result)
		{
			Assert.Equal(200, (int)response.StatusCode);
			return JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement.Clone();
		}
	}

	[Fact]
	public void StartsOnAFreeLoopbackPortAndAnswers()
	{
		using (var server = new GameServerProcess())
		using (var client = new HttpClient())
		{
			Assert.StartsWith("127.0.0.1:", server.Host);
			Assert.NotEqual("127.0.0.1:0", server.Host);

			JsonElement status = Post(client, server.Url + "android/application/get_application_status?client_version=1.0", "{}");
			Assert.Equal(0, status.GetProperty("result_code").GetInt32());
			Assert.True(status.GetProperty("time").GetInt64() > 0);

			JsonElement versions = Post(client, server.Url + "android/master/get_master_versions", "{}");
			Assert.True(versions.GetProperty("versions").EnumerateObject().GetEnumerator().MoveNext());
		}
	}

	[Fact]
	public void RefusesStoreReceipts()
	{
		using (var server = new GameServerProcess())
		using (var client = new HttpClient())
		{
			JsonElement reply = Post(client, server.Url + "android/premium_shop/purchase_at_google_play", "{\"receipt\":\"x\"}");
			Assert.NotEqual(0, reply.GetProperty("result_code").GetInt32());
		}
	}

	[Fact]
	public void AnswersMaintenanceWhenAsked()
	{
		using (var server = new GameServerProcess("--maintenance"))
		using (var client = new HttpClient())
		{
			JsonElement reply = Post(client, server.Url + "android/application/get_application_status", "{}");
			Assert.Equal(90, reply.GetProperty("result_code").GetInt32());
		}
	}
}
