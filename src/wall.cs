/*
 * A wall trigger. A Sim heading toward the wall has the wall's position stored, unless a wall is
 * already set up for it. A cat that has a DuplicatedCatController is destroyed.
 */
using UnityEngine;

public class wall : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sim")
        {
            var auxSim = other.transform.GetComponent<SimController>();
            if (auxSim != null)
            {
                bool auxDir = false;
                // Example: a Sim at x = 5 moving RIGHT with the wall at x = 10 counts. At x = 12
                // it does not, so walls behind a Sim are ignored.
                if (auxSim.Stats.CurrentDirection == SimController.DirectionType.RIGHT)
                {
                    if (auxSim.transform.position.x < this.transform.position.x)
                        auxDir = true;
                }
                else if (auxSim.Stats.CurrentDirection == SimController.DirectionType.LEFT)
                {
                    if (auxSim.transform.position.x > this.transform.position.x)
                        auxDir = true;
                }

                // The first wall recorded is kept until IsSetupWall is cleared elsewhere.
                if (!auxSim.SetupWallSim.IsSetupWall && auxDir)
                {
                    auxSim.SetupWallSim.IsSetupWall = true;
                    auxSim.SetupWallSim.PosWall = this.transform.position;
                }
            }
        }
        else if (other.tag == "Cat")
        {
            //story1 we need to kill when cat hit the wall
            if (other.GetComponent<DuplicatedCatController>() != null)
            {
                other.GetComponent<CatController>().DestroyCat();
            }
        }
    }
}
