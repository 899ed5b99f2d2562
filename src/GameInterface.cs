using UnityEngine;

/// <summary>
/// The game's interface: it shows the coin balance that rewards pay into.
/// </summary>
public class GameInterface : MonoBehaviour
{
    public static GameInterface gameInterface = null;

    public int coins = 0;

    void Awake()
    {
        gameInterface = this;
    }

    public void AddCoins(int amount)
    {
        coins += amount;
        Debug.Log("coins: " + coins);
    }
}
