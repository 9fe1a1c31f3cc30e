/*
 * Reads phases records and checks them as a sequence. Each row must start strictly after the
 * previous row's start and end. A missing end time is filled with one second before the next
 * start, and the last row needs an explicit end. The lookups find a phase by cour and phase
 * number, by cour alone, or by time, and the time lookup depends on the startAt values prepared in
 * PhaseData.AfterSetup.
 */
using System;
using System.IO;

/// <summary>
/// データベース：フェーズデータ
/// </summary>
internal sealed class PhaseDatabase : Database<PhaseDatabase, PhaseData> {
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	internal PhaseDatabase() : base("phases", 1) {
	}

	/// <summary>
	/// 全てのデータをDictionaryに書き込んだ後に実施する処理.
	/// </summary>
	public override void AfterSetup() {

		/* 各情報の不整合チェック */
		PhaseData prevData = null;
		// Rows are compared in stored order, so the table must already be sorted by start time.
		foreach (var data in AllData) {
			if(prevData != null) {
				// Equal start times also fail, so two phases cannot begin at the same moment.
				if(prevData.startAt >= data.startAt) {
					throw new Exception("開始日が前データの開始日より後ろになっていない. prevData=["+prevData+"] checkData=["+data+"]. id=" + data.id + " name=[" + data.name + "]");
				}
				// When prevData.endAt is null, this comparison is false and does not throw.
				if (prevData.endAt >= data.startAt) {
					throw new Exception("開始日が前データの終了日より後ろになっていない. prevData=[" + prevData + "] checkData=[" + data + "]. id=" + data.id + " name=[" + data.name + "]");
				}
				if (prevData.endAt == null) {
					// For example, a next start of 12:00:00 gives the previous phase an end of
					// 11:59:59. This writes into the shared record.
					prevData.endAt = data.startAt - TimeSpan.FromSeconds(1);
				}
			}
			prevData = data;
		}

		/* データの入っていない終了日があれば例外 */
		if(string.IsNullOrEmpty(prevData.end_at)) {
			// Only the final row is checked, and the check uses the end_at string rather than the
			// endAt that may have been filled in.
			throw new Exception("最終データは終了日の指定が必要. "+ "data=[" + prevData + "] id=" + prevData.id + " name=[" + prevData.name + "]");
		}
	}

	/// <summary>
	/// ゲーム進行情報より 現在のデータを取得する.
	/// </summary>
	/// <returns></returns>
	internal static PhaseData GetNowData() {
		// The current position comes from GameManager's cour and phase values.
		var cour = GameManager.GameCour;
		var phase = GameManager.GamePhase;
		return GetData(cour, phase);
	}

	/// <summary>
	/// 指定したクールとフェーズのデータを取得する.
	/// </summary>
	/// <returns>見つかったデータ.見つからない場合はnull.</returns>
	internal static PhaseData GetData(int cour, int phase) {
		PhaseData ans_data = null;
		int cour_id = cour;
		foreach (var data in AllData) {
			if (data.cour_id == cour_id && data.phase == phase) {
				// The first matching row is taken.
				ans_data = data;
				break;
			}
		}

		if (ans_data == null) {
			// A miss is reported through FatalError with the cour and phase in the message.
			FatalError.RaiseSpecial(ErrorCode.Database_Search, null, "指定のデータは存在しません. " + "database=" + managerName + " cour=["+cour+"] phase=[" + phase + "]");
		}
		return ans_data;
	}

	/// <summary>
	/// 指定したクールの最初のフェーズのデータを取得する. 見つからない場合はnull.
	/// </summary>
	internal static PhaseData GetData(int cour) {
		PhaseData ans_data = null;
		foreach (var data in AllData) {
			// Keeps the row with the smallest phase in the cour. On a tie the first row is kept,
			// and null is returned if the cour has no rows.
			if (data.cour_id == cour && (ans_data == null || data.phase < ans_data.phase)) {
				ans_data = data;
			}
		}
		return ans_data;
	}

	/// <summary>
	/// サーバー時刻から データを取得する
	/// </summary>
	/// <returns></returns>
	internal static PhaseData GetDataFromTime(UnixTimeForServer time) {
		// Converts server time to DateTime and uses the DateTime overload.
		return GetDataFromTime(time.ToDateTime());
	}

	/// <summary>
	/// 日時から データを取得する
	/// </summary>
	/// <returns></returns>
	internal static PhaseData GetDataFromTime(DateTime dateTime) {
		var allData = AllDataToArray;

		PhaseData targetData = null;
		foreach (var data in allData) {
			// endAt is not checked, so a time after a phase's end still returns the latest phase
			// that has started. A time before every start returns null.
			if (data.startAt <= dateTime) {
				/* 後に設定されている情報が優先的に設定されるようにする */
				if (targetData == null || targetData.startAt < data.startAt) {
					targetData = data;
				}
			}
		}

		return targetData;
	}

	/// <summary>
	/// 現在のフェーズIDを取得する.
	/// </summary>
	/// <returns></returns>
	internal static int GetNowId() {
		var data = GetNowData();
		// Uses the result directly, so this depends on GetNowData finding a row.
		return data.id;
	}

	/// <summary>
	/// 指定したクールとフェーズのIDを取得する.
	/// </summary>
	/// <returns>フェーズID.</returns>
	internal static int GetId(int cour, int phase) {
		var data = GetData(cour, phase);
		return data.id;
	}

	/// <summary>
	/// データ生成.
	/// </summary>
	/// <returns>生成データ.</returns>
	/// <param name="reader">対象インスタンスを保持しているバイナリ.</param>
	internal override DatabaseData Create(BinaryReader reader) {
		// Each record reads its own fields from the reader's current position.
		var data = new PhaseData();
		data.Deserialize(reader);
		return data;
	}
}
