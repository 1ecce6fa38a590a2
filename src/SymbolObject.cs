using UnityEngine;
using UnityEngine.UI;

public class SymbolObject : MonoBehaviour
{
    public Text textObject;
    public float activateScale;
    public ParticleSystem activateEffect;
    private Vector3 baseScale;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once here; Deactivate before Start would zero the scale.
        baseScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Activate()
    {
        activateEffect.Play();
        Sound.instance.Play(Sound.Others.Choise, 1f);
        // Only x and y enlarge; z keeps its base value.
        transform.localScale = new Vector3(activateScale, activateScale, baseScale.z);
    }

    public void Deactivate()
    {
        activateEffect.Stop();
        transform.localScale = baseScale;
    }
}
