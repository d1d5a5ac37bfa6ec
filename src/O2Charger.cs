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
    /// Each call below the target adds one bubble, and the call after the count reaches the target
    /// marks the charger completed and swaps in the full materials. That takes one extra call
    /// beyond whiteBubblesNeeded, and later calls apply the swap again.
    /// </summary>
    public void donateBubble()
    {
        if (whiteBubblesReceived < whiteBubblesNeeded)
        {
            whiteBubblesReceived++;
        }
        else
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
