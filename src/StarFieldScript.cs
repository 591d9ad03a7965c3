/*
 * Keeps one star-field controller alive across scene loads and changes the speed of the particle
 * system tagged StarField; any second copy destroys itself in Awake. boostSpeed sets simulation
 * speed 16 and resetSpeed sets it back to 1, each only when the boosted flag calls for it.
 * resetSpeedAfterCollision sets 1 unconditionally and stallMvmt sets 0 without touching the flag.
 */
using UnityEngine;


public class StarFieldScript : MonoBehaviour
{

    public static StarFieldScript instance = null;

    private bool boostedFlag;
    private ParticleSystem ps;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        ps = GameObject.FindGameObjectWithTag("StarField").GetComponent<ParticleSystem>();
        DontDestroyOnLoad(ps);

    }

    public void boostSpeed()
    {
        if (!boostedFlag)
        {
            var main = ps.main;
            main.simulationSpeed = 16.0f;

            boostedFlag = true;
        }
    }
    public void resetSpeed()
    {
        if (boostedFlag)
        {
            var main = ps.main;
            main.simulationSpeed = 1.0f;
            boostedFlag = false;
        }
    }

    public void resetSpeedAfterCollision()
    {
        var main = ps.main;
        main.simulationSpeed = 1.0f;
        boostedFlag = false;
    }

    public void stallMvmt()
    {
        var main = ps.main;
        main.simulationSpeed = 0.0f;
    }


}
