using UnityEngine;

public class GlassBreaker : MonoBehaviour {
	Vector3 vel;
    
    BreakGlass g;
    void FixedUpdate()
    {
       
        // Cached every physics step so the collision handler can use the speed from before impact.
        vel = this.GetComponent<Rigidbody>().velocity;

    }
    void OnCollisionEnter(Collision col)
    { if (col.gameObject.GetComponent<BreakGlass>() != null )
        {
            g = col.gameObject.GetComponent<BreakGlass>();
            this.GetComponent<Rigidbody>().velocity = vel * g.SlowdownCoefficient;
            if (g.BreakByVelocity)
            {
                if (col.relativeVelocity.magnitude >= g.BreakVelocity)
                {
                    col.gameObject.GetComponent<BreakGlass>().BreakIt();
                    // Return so the impulse test cannot call BreakIt a second time.
                    return;
                }
            }
            if (g.BreakByImpulse)
            {

                if (col.relativeVelocity.magnitude * this.GetComponent<Rigidbody>().mass >= g.BreakImpulse)
                {
                    col.gameObject.GetComponent<BreakGlass>().BreakIt();
                }
            }
        }
        }
    
    
}
