/*
 * Tracks one team's base health and shows it on that team's score label. The class drives two
 * networked events from that value through its PhotonView. When health is 500 or less and night
 * mode is off, it sends a buffered ActivateNightMode. When health reaches zero it sends EndGame.
 * Each event is sent once per instance.
 */
using UnityEngine;

public class BaseControl : Photon.MonoBehaviour
{
    public int teamID;
    public UILabel soldierScoreUI;
    public UILabel swatScoreUI;
    public NetworkManager nMgr;
    public int health = 1000;
    private bool calledNightmode;
    private bool calledGameOver;

	void Start () 
	{
	
	}
	
	void Update ()
	{
	    // Both labels must be assigned. teamID 0 writes to the soldier label and any other value
	    // writes to the SWAT label.
	    if(soldierScoreUI && swatScoreUI != null)
        {
            if (teamID == 0)
            {
                soldierScoreUI.text = health.ToString();
            }
            else
            {
                swatScoreUI.text = health.ToString();
            }
        }

        if(!calledNightmode && health <= 500 && !nMgr.isNightmode)
        {
            // The call is buffered, so a client that joins later also switches to night mode.
            photonView.RPC("ActivateNightMode", PhotonTargets.AllBufferedViaServer);
            calledNightmode = true;
        }

        if(!calledGameOver && health <= 0)
        {
            photonView.RPC("EndGame", PhotonTargets.AllViaServer);
            calledGameOver = true;
        }
	}
    [RPC]
    public void ActivateNightMode()
    {
        nMgr.isNightmode = true;
    }
    [RPC]
    public void BaseTakeDmg(int dmg)
    {
        // Damage applies only while health is positive, so one hit can overshoot: 30 minus 50
        // leaves -20, and later hits leave it there.
        if(health > 0)
        {
            health -= dmg;
        }
    }
    [RPC]
    public void EndGame()
    {
        nMgr.gameOver = true;
        // The winner is the other team: this base's team 0 loses to team 1, and any other ID loses
        // to team 0.
        if(teamID == 0)
        {
            nMgr.winningTeam = 1;
        }
        else
        {
            nMgr.winningTeam = 0;
        }
    }
}
