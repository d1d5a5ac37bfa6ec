using UnityEngine;
using UnityEngine.UI;

public class O2Charger : MonoBehaviour
{
    [SerializeField] Material[] fullMaterial;
    [SerializeField] int whiteBubblesNeeded;
    [SerializeField] int whiteBubblesReceived;
    MeshRenderer meshRenderer;
    public bool completed = false;
    [SerializeField] GameObject whiteBubbleTXT;
    // Start is called before the first frame update
    void Start()
    {
        meshRenderer = GetComponentInParent<MeshRenderer>();
    }

    /// <summary>
    /// Each call below the target adds one bubble, and the call that brings the count to the target
    /// marks the charger completed and swaps in the full materials.
    /// </summary>
    public void donateBubble()
    {
        if (whiteBubblesReceived < whiteBubblesNeeded)
        {
            whiteBubblesReceived++;
        }
        if (whiteBubblesReceived == whiteBubblesNeeded)
        {
            completed = true;
            meshRenderer.materials = fullMaterial;
        }
        refreshCanva();
    }
        
    public void refreshCanva()
    {
        // Shows the count as "received / needed", for example "3 / 5".
        whiteBubbleTXT.GetComponent<TMPro.TextMeshProUGUI>().text = whiteBubblesReceived.ToString() + " / " + whiteBubblesNeeded.ToString();
    }
}
