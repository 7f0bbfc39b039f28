/*
 * Shows the player's health as a row of heart icons, one per whole maximum hitpoint. Update builds
 * the hearts lazily once PFGameHandler has a player, then every frame sets each heart to empty,
 * half or full from the current hitpoints. UpdateHp rebuilds the row after the maximum changes and
 * does nothing before the first build.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarHandler : MonoBehaviour
{
    public GameObject heartPrefab;

    private Hitpoints playerHP;

    private Image hpImgs;

    private HealthBarHeart[] hearts;
    int hp;

    private void findPlayer()
    {
        if (PFGameHandler.instance.player)
        {
            playerHP = PFGameHandler.instance.player.GetComponent<Hitpoints>();
            // The maximum is truncated, so 5.5 maximum hitpoints gives 5 hearts.
            hp = (int)playerHP.maxHitpoints;

            hearts = new HealthBarHeart[hp];

            for (int i = 0; i < hp; i++)
            {
                GameObject go = Instantiate(heartPrefab, this.transform, false);
                hearts[i] = go.GetComponent<HealthBarHeart>();
            }

        }
    }

    public void UpdateHp()
    {
        if (hearts != null)
        {
            foreach (HealthBarHeart heart in hearts)
            {
                // The old hearts are destroyed before new ones are made, so repeated calls never
                // stack extra icons.
                Destroy(heart.gameObject);
            }

            hp = (int)playerHP.maxHitpoints;
            hearts = new HealthBarHeart[hp];

            for (int i = 0; i < hp; i++)
            {
                GameObject go = Instantiate(heartPrefab, this.transform, false);
                hearts[i] = go.GetComponent<HealthBarHeart>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hearts == null)
        {
            findPlayer();
        }
        else
        {
            // A heart is full when more than 0.5 hitpoints remain past its index, half when above
            // 0 up to 0.5 remain, and empty otherwise. For example, 2.5 hitpoints with three
            // hearts gives full, full, half.
            for (int i = 0; i < hearts.Length; i++)
            {
                if (playerHP.hitpoints > i)
                {
                    if (playerHP.hitpoints - i <= .5f)
                    {
                        hearts[i].setHeart(1);
                    }
                    else
                    {
                        hearts[i].setHeart(2);
                    }
                }
                else
                {
                    hearts[i].setHeart(0);
                }
            }
        }

    }
}
