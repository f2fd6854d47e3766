/*
 * Picks a header sprite for a player. Start takes MasterController.currentPlayer, and Init, or
 * SetToPlayer for another player, scans headers for a sprite whose name contains the player's
 * name, ignoring case.
 */
using UnityEngine;
using UnityEngine.UI;
using SpyTrackdown.Models;
using SpyTrackdown.View;

public class PlayerHeader : MonoBehaviour
{
    public Sprite[] headers;
    public Image headerImage;
    Player player;
	// Use this for initialization
	void Start ()
    {
        player = MasterController.currentPlayer;
        Init();
	}

    void Init()
    {
        if (player != null)
        {
            for (int i = 0; i < headers.Length; i++)
            {
                // The scan does not stop at a match, so the last matching sprite wins. If none
                // match, the current sprite is left unchanged.
                if (headers[i].name.ToLower().Contains(player.name.ToLower()))
                {
                    headerImage.sprite = headers[i];
                }
            }
        }
        else
        {
            Debug.Log("Player field was null");
        }
    }

    public void SetToPlayer(Player player)
    {
        this.player = player;
        Init();
    }
}
