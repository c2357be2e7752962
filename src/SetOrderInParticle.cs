using UnityEngine;

[ExecuteInEditMode]
public class SetOrderInParticle : MonoBehaviour{

    public int baseLayerOrder;
    ParticleSystem particle;
    UIWidget uiWidget;

    public bool reset;
    public bool set;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

        if (reset)
        {
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = baseLayerOrder;
            // Cleared so the flag acts as a one-shot button, also while editing.
            reset = false;
        }
    }
}
