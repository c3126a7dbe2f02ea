using UnityEngine;

public class Biaoji : MonoBehaviour
{

    private AudioSource pop;
    // Start is called before the first frame update
    void Start()
    {
        pop = GetComponent<AudioSource>();
        
    }

    public void XiaoShi()
    {
        gameObject.SetActive(false);
    }
    public void ChuXian()
    {
        // pop is only assigned in Start, so this must not be called before Start has run.
        pop.Play();
    }
}
