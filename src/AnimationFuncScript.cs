using UnityEngine;
using CodeStage.AntiCheat.Examples;
using CodeStage.AntiCheat.ObscuredTypes;

public class AnimationFuncScript : MonoBehaviour
{
    /// <summary>
    /// Called by animation events; any name not listed hides this object.
    /// </summary>
    void AnimOver(string name)
    {
        switch (name)
        {
            case "ShowCar":
                GameObject.Find("GameScripts").GetComponent<Lottery>().ShowCar();
                break;
            case "CoinsUpdate":
                // The saved coin total is submitted to the leaderboard, shown in the game's coin
                // label and taken as the game's coins, which GameOver saves.
                int score = ObscuredPrefs.GetInt("Coins");
                SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_ID", score);
                GameObject.Find("GameScripts").GetComponent<GameScript>().CoinsText.text = score.ToString();
                GameObject.Find("GameScripts").GetComponent<GameScript>().Coins = score;
                break;
            case "GameLoad":
                Application.LoadLevel("Game");
                break;
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    void DisableObject()
    {
        gameObject.SetActive(false);
    }
}
