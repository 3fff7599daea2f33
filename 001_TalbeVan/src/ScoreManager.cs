using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scores one mission, from the Core object. Each kill adds its score times the multiplier to
/// baseScore; kills also feed the multiplier's experience, and every 100 experience (ten kills
/// of an enemy worth 10) raise the multiplier by one, until a hit resets it to 1. The total adds
/// 100 a life left, 100 a bomb counted, and the highest multiplier reached: 1200 + 300 + 200 + 15
/// = 1715. Scores count only while the component is enabled and the game is not over, so enemies
/// cleared after the end add nothing. The scene reloads after every mission, so each mission
/// starts from a new one at zero.
/// </summary>
public class ScoreManager : MonoSingleton<ScoreManager>
{
	const int MULTIPLIER_EXP_PER_LEVEL = 100;
	const int LIFE_POINTS = 100;
	const int BOMB_POINTS = 100;

	public Text scoreText;
	public Text multiplierText;
	public Text cashText;
	public Image multiplierIm;

	/// <summary>
	/// Kill scores, each times the multiplier of its moment.
	/// </summary>
	public int baseScore;
	public int lifeScore;
	public int bombScore;
	/// <summary>
	/// The highest multiplier reached; 0 until the first kill.
	/// </summary>
	public int highestCombo;
	/// <summary>
	/// Orbs picked up this mission, added to the player's cash as they come.
	/// </summary>
	public int orbsCollected;
	public int killCounter;
	public int deathCounter;
	/// <summary>
	/// Bombs set off and bomb pickups taken.
	/// </summary>
	public int bombCounter;

	private int _multiplier = 1;
	private int _multiplierExp;

	/// <summary>
	/// The best total of the selected world: the saved one or this mission's, whichever is higher.
	/// </summary>
	public int highScore {
		get { return Mathf.Max(PlayerData.instance.getHighScore(Core.worldSelected), CalculateTotalScore()); }
	}

	private bool isCounting {
		get { return enabled && !(Core.instance != null && Core.instance.isGameOver); }
	}

	public void IncreaseMultiplierExp (int exp) {
		if (!isCounting)
			return;
		_multiplierExp += exp;
		while (_multiplierExp >= MULTIPLIER_EXP_PER_LEVEL) {
			_multiplierExp -= MULTIPLIER_EXP_PER_LEVEL;
			_multiplier++;
		}
		highestCombo = Mathf.Max(highestCombo, _multiplier);
		UpdateMultiplierLabel();
	}

	public void IncreaseScore (int score) {
		if (!isCounting)
			return;
		baseScore += score * _multiplier;
		UpdateScoreLabel();
	}

	/// <summary>
	/// Back to 1 with no experience; the highest combo stays.
	/// </summary>
	public void ResetMultiplier () {
		_multiplier = 1;
		_multiplierExp = 0;
		UpdateMultiplierLabel();
	}

	/// <summary>
	/// Adds the orbs just picked up (0 only refreshes) and shows this mission's orbs.
	/// </summary>
	public void UpdateCashLabel (int value) {
		orbsCollected += value;
		if (cashText != null)
			cashText.text = orbsCollected.ToString();
	}

	/// <summary>
	/// Shows the score and the multiplier.
	/// </summary>
	public void UpdateScoreLabel () {
		if (scoreText != null)
			scoreText.text = baseScore.ToString();
		UpdateMultiplierLabel();
	}

	/// <summary>
	/// The combo label reads "x3"; the image fills toward the next step.
	/// </summary>
	private void UpdateMultiplierLabel () {
		if (multiplierText != null)
			multiplierText.text = "x" + _multiplier;
		if (multiplierIm != null)
			multiplierIm.fillAmount = (float)_multiplierExp / MULTIPLIER_EXP_PER_LEVEL;
	}

	/// <summary>
	/// 100 for each life the player has left (a death on the last life leaves none; modes that
	/// spend no lives keep them all). Also kept in lifeScore.
	/// </summary>
	public int CalculateLifeScore () {
		Player player = Player.instance;
		int lives = player != null && player.life != null ? player.life.currentLife : 0;
		lifeScore = Mathf.Max(0, lives) * LIFE_POINTS;
		return lifeScore;
	}

	/// <summary>
	/// 100 for each bomb counted. Also kept in bombScore.
	/// </summary>
	public int CalculateBombScore () {
		bombScore = bombCounter * BOMB_POINTS;
		return bombScore;
	}

	public int CalculateTotalScore () {
		return baseScore + CalculateLifeScore() + CalculateBombScore() + highestCombo;
	}
}
