using System;

/// <summary>
/// A level's record. status is 0 locked, 2 open, 1 done. completeTime, diamondNum, starScore and
/// enemyScore are of the last run; bestScore and bestDiamondNum are the level's bests, and
/// lastScoreNewBest is 1 when the last SetBestScore raised the best.
/// </summary>
public class GameLevelInfo {
	private int completeTime;
	private int diamondNum;
	private int starScore;
	private int enemyScore;
	private int bestScore;
	private int bestDiamondNum;
	private int lastScoreNewBest;
	private int status;
	private string levelName;

	private GameLevelInfo () {}

	public GameLevelInfo (int completeTime, int diamondNum, int starScore, int enemyScore,
		int bestScore, int bestDiamondNum, int lastScoreNewBest, int status, string levelName) {
		this.completeTime = completeTime;
		this.diamondNum = diamondNum;
		this.starScore = starScore;
		this.enemyScore = enemyScore;
		this.bestScore = bestScore;
		this.bestDiamondNum = bestDiamondNum;
		this.lastScoreNewBest = lastScoreNewBest;
		this.status = status;
		this.levelName = levelName;
	}

	public int GetStatus () {
		return status;
	}

	public void SetStatus (int status) {
		this.status = status;
	}

	public string GetLevelName () {
		return levelName;
	}

	public int GetCompleteTime () {
		return completeTime;
	}

	public int GetDiamondNum () {
		return diamondNum;
	}

	public int GetStarScore () {
		return starScore;
	}

	public int GetEnemyScore () {
		return enemyScore;
	}

	public int GetBestScore () {
		return bestScore;
	}

	public int GetBestDiamondNum () {
		return bestDiamondNum;
	}

	/// <summary>
	/// Records the last run: its time, gems, star and enemy scores. The best gem count rises when
	/// this run picked up more.
	/// </summary>
	public void SetLastRecord (int completeTime, int diamondNum, int starScore, int enemyScore) {
		this.completeTime = completeTime;
		this.diamondNum = diamondNum;
		this.starScore = starScore;
		this.enemyScore = enemyScore;
		if (diamondNum > bestDiamondNum) {
			bestDiamondNum = diamondNum;
		}
	}

	/// <summary>
	/// Keeps score when it beats the best and returns true; an equal or lower score returns false.
	/// IsLastScoreNewBest then tells which it was.
	/// </summary>
	public bool SetBestScore (int score) {
		if (score > bestScore) {
			bestScore = score;
			lastScoreNewBest = 1;
			return true;
		}
		lastScoreNewBest = 0;
		return false;
	}

	public bool IsLastScoreNewBest () {
		return lastScoreNewBest == 1;
	}

	/// <summary>
	/// Each field is its key name followed by its value, joined by sep, as in EquipmentInfo. Null
	/// or empty text returns null. Missing keys keep their defaults.
	/// </summary>
	public static GameLevelInfo UnpackLevelInfoFromString (string text, string sep) {
		if (text == null || text.Length == 0) {
			return null;
		}

		string[] items = text.Split(new string[] {sep}, StringSplitOptions.None);

		GameLevelInfo info = new GameLevelInfo();

		for (int i = 0; i < items.Length; i ++) {
			if (items[i].StartsWith("time")) {
				info.completeTime = int.Parse (items[i].Substring(4));
			}
			else if (items[i].StartsWith("diamond")) {
				info.diamondNum = int.Parse (items[i].Substring(7));
			}
			else if (items[i].StartsWith("star")) {
				info.starScore = int.Parse (items[i].Substring(4));
			}
			else if (items[i].StartsWith("enemy")) {
				info.enemyScore = int.Parse (items[i].Substring(5));
			}
			else if (items[i].StartsWith("bestScore")) {
				info.bestScore = int.Parse (items[i].Substring(9));
			}
			else if (items[i].StartsWith("bestDiamond")) {
				info.bestDiamondNum = int.Parse (items[i].Substring(11));
			}
			else if (items[i].StartsWith("newBest")) {
				info.lastScoreNewBest = int.Parse (items[i].Substring(7));
			}
			else if (items[i].StartsWith("status")) {
				info.status = int.Parse (items[i].Substring(6));
			}
			else if (items[i].StartsWith("name")) {
				info.levelName = items[i].Substring(4);
			}
		}

		return info;
	}

	/// <summary>
	/// Produces the form UnpackLevelInfoFromString reads.
	/// </summary>
	public static string PackLevelInfoToString (GameLevelInfo info, string sep) {

		return "time" + info.completeTime.ToString() + sep
		+ "diamond" + info.diamondNum.ToString() + sep
		+ "star" + info.starScore.ToString() + sep
		+ "enemy" + info.enemyScore.ToString() + sep
		+ "bestScore" + info.bestScore.ToString() + sep
		+ "bestDiamond" + info.bestDiamondNum.ToString() + sep
		+ "newBest" + info.lastScoreNewBest.ToString() + sep
		+ "status" + info.status.ToString() + sep
		+ "name" + info.levelName;
	}
}
