/*
 * Handles the player's trigger contacts for level progress, but only while not flying. Touching a
 * companion pickup enables that level's completion point and companion object and removes the
 * pickup. For the girl, boy and doctor it also remembers the companion. Touching a Point finishes
 * levels 1 to 3 at once, while later levels first check that the remembered companion is close.
 * Messages are written into GameManager.MSg at index level minus one and then shown through
 * ShowMsnBriefing.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour {

    public GameObject level2CompPoint;
    public GameObject level3CompPoint;
    public GameObject level4CompPoint;
    public GameObject level5CompPoint;
    public GameObject level6CompPoint;
    public GameObject level7CompPoint;
    public GameObject level2Medic;
    public GameObject level3Cat;
    public GameObject level4Girl;
    public GameObject level5Boy;
    public GameObject level6Doctor;
    public GameObject level7BoyGril;
    /// <summary>
    /// The companion picked up most recently. Only the GirlPoint, BoyPoint and DrPoint branches set
    /// it, and the distance check reads it.
    /// </summary>
    GameObject companion;
    public float checkCompainonDistance = 10;
    public string MsgForCompanionDistance = "Your Companion(s) is Far From you, Come with your Companion(s)";

    void OnTriggerEnter(Collider other)
	{

        // While the FlyBehaviour fly flag is set, no trigger counts and a landing message is shown
        // instead.
        if (GetComponent<FlyBehaviour> ().fly == false)
        {
            if (other.tag == "Point")
            {
                // The switch uses the zero-based level, so case 0 is level 1.
                switch (Preferences.Instance.Level-1)
                {
                case 0: //if Patient is last companion
                    GameManager.instance.LevelComplete();
                    break;
                case 1://if doctor is last companion
                    GameManager.instance.LevelComplete();
                    break;
                case 2://if cat is last companion
                    GameManager.instance.LevelComplete();
                    break;
                default:
                    // Later levels need the companion last picked up within checkCompainonDistance
                    // units; with the default 10, a companion 12 units away shows the message
                    // instead.
                    if (Vector3.Distance(this.transform.position, companion.transform.position) > checkCompainonDistance)
                    {
                        // Overwrites this level's briefing text so that ShowMsnBriefing displays
                        // the distance warning.
                        GameManager.instance.MSg[Preferences.Instance.Level - 1] = MsgForCompanionDistance;
                        GameManager.instance.ShowMsnBriefing();
                    }
                    else
                    {
                        GameManager.instance.LevelComplete();
                    }
                    break;
                }
            }

            if (other.tag == "MedicPoint")
            {

                level2CompPoint.SetActive(true);
                level2Medic.SetActive(true);
                // The medic and cat pickups are destroyed outright, while the later pickups are
                // deactivated together with their parent.
                Destroy(other.gameObject);



            }

            if (other.tag == "CatPoint")
            {

                level3CompPoint.SetActive(true);
                level3Cat.SetActive(true);
                Destroy(other.gameObject);



            }
            if (other.tag == "GirlPoint")
            {
                level4CompPoint.SetActive(true);
                level4Girl.SetActive(true);
                // Deactivating the parent hides the pickup's containing object. The trigger itself
                // is also switched off so it stops receiving contacts.
                other.transform.parent.gameObject.SetActive(false);
                companion = level4Girl;
                other.gameObject.SetActive(false);

            }
            if (other.tag == "BoyPoint")
            {
                level5CompPoint.SetActive(true);
                level5Boy.SetActive(true);
                other.transform.parent.gameObject.SetActive(false);
                companion = level5Boy;
                other.gameObject.SetActive(false);
            }
            if (other.tag == "DrPoint")
            {
                level6CompPoint.SetActive(true);
                level6Doctor.SetActive(true);
                other.transform.parent.gameObject.SetActive(false);
                companion = level6Doctor;
                other.gameObject.SetActive(false);
            }
            if (other.tag == "Vehicle")
            {
                // Reaching a Vehicle completes the level without any companion distance check.
                GameManager.instance.LevelComplete();

                //companion enter the vehicle

            }
        }
        else
        {
           
                // Replaces the current level's briefing message with a landing prompt.
                GameManager.instance.MSg[Preferences.Instance.Level-1] = "Flying... Land First";
                GameManager.instance.ShowMsnBriefing();
            

        }
    }
}
