/*
 * Slows and breaks objects carrying BreakGlass that this rigidbody hits. FixedUpdate keeps the
 * velocity from the last physics step, so on impact that earlier velocity is scaled by the glass's
 * slowdown coefficient. The glass breaks by relative speed, by speed times mass, or both.
 */
using UnityEngine;

public class GlassBreaker : MonoBehaviour {
	Vector3 vel;
    
    BreakGlass glass;
    void FixedUpdate()
    {
       
        vel = this.GetComponent<Rigidbody>().velocity;

    }
    void OnCollisionEnter(Collision col)
    { if (col.gameObject.GetComponent<BreakGlass>() != null )
        {
            glass = col.gameObject.GetComponent<BreakGlass>();
            this.GetComponent<Rigidbody>().velocity = vel * glass.SlowdownCoefficient;
            if (glass.BreakByVelocity)
            {
                if (col.relativeVelocity.magnitude >= glass.BreakVelocity)
                {
                    col.gameObject.GetComponent<BreakGlass>().BreakIt();
                    // Returning stops the impulse check from calling BreakIt a second time.
                    return;
                }
            }
            if (glass.BreakByImpulse)
            {

                // Example: speed 10 and mass 2 give 20, which breaks glass whose BreakImpulse is
                // 20 or less.
                if (col.relativeVelocity.magnitude * this.GetComponent<Rigidbody>().mass >= glass.BreakImpulse)
                {
                    col.gameObject.GetComponent<BreakGlass>().BreakIt();
                }
            }
        }
        }
    
    
}
