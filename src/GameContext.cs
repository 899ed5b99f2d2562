using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds what the player owns and grants the products bought in the store.
/// </summary>
public class GameContext : MonoBehaviour
{
    public static GameContext gameContext = null;

    public Dictionary<string, int> counts = new Dictionary<string, int>();

    void Awake()
    {
        // Set here so that StoreClass's Start finds it.
        gameContext = this;
    }

    /// <summary>
    /// An id of the form "N.kind" adds N of that kind (100.diamonds gives 100 diamonds); any
    /// other id adds one of it.
    /// </summary>
    public void GetDia(string productId)
    {
        string kind = productId;
        int amount;
        int dot = productId.IndexOf('.');
        if (dot > 0 && int.TryParse(productId.Substring(0, dot), out amount))
        {
            kind = productId.Substring(dot + 1);
        }
        else
        {
            amount = 1;
        }
        int count;
        counts.TryGetValue(kind, out count);
        counts[kind] = count + amount;
        Debug.Log(kind + ": " + counts[kind]);
    }
}
