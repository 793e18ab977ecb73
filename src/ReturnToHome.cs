/*
 * On completion, calls the game manager's goHome with "home".
 */
using System.Threading.Tasks;
using UnityEngine;

public class ReturnToHome : MiniGameCompleteAction
{
    public override async Task OnComplete()
    {
        GameManager.GetInstance().goHome("home");
    }
}
