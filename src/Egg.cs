/*
 * Counts touches and, on the 30th touch, shows a one-time message and unlocks an achievement. The
 * show flag keeps later touches from repeating it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Egg : MonoBehaviour {

	private int touchcount;
	bool show;

	public void Touch(){
		touchcount++;
		if (touchcount >= 30 && !show){
			AndroidMessage.Create ("Easter Eggs", "Sorry, this text only in Russian. Спасибо за то что скачали игру. Команда MelmeMex очень благодарна вам за это. Пользователи - это то, что дает нам силы для создания новых, более интересных и разнообразных проектов.");
			GooglePlayManager.instance.UnlockAchievementById("YOUR_EASTER_EGG_ACHIEVEMENT_ID");
			show = true;
		}
	}
}
