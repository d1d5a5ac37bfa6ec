using UnityEngine;

/// <summary>
/// The bubbles the player carries: white ("w") and green ("g"), each up to its capacity.
/// </summary>
public class PlayerItems : MonoBehaviour
{
    public static PlayerItems Instance;

    [SerializeField] private int whiteBubblesCapacity;
    [SerializeField] private int greenBubblesCapacity;

    public int whiteBubbles { get; private set; }
    public int greenBubbles { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else Destroy(this.gameObject);
    }

    /// <summary>
    /// Adds one bubble of that colour; false, and nothing changes, when that colour is full.
    /// </summary>
    public bool addBubble(string color)
    {
        switch (color)
        {
            case "w":
                if (whiteBubbles < whiteBubblesCapacity)
                {
                    whiteBubbles++;
                    return true;
                }
                break;
            case "g":
                if (greenBubbles < greenBubblesCapacity)
                {
                    greenBubbles++;
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Takes amount bubbles of that colour when there are that many; else takes none and answers false.
    /// </summary>
    public bool removeBubble(string color, int amount)
    {
        switch (color)
        {
            case "w":
                if (whiteBubbles >= amount)
                {
                    whiteBubbles -= amount;
                    return true;
                }
                break;
            case "g":
                if (greenBubbles >= amount)
                {
                    greenBubbles -= amount;
                    return true;
                }
                break;
        }

        return false;
    }
}
