/*
 * Moves a girl object and reacts to trigger volumes by their tag. Moving, whenever it is called,
 * slides her along +x at staff.girlSpeed units per second. A Respawn volume makes the staff camera
 * follow her at its current offset, and a MainCamera volume stops that. Enemy volumes set Near on
 * the enemy's animator on entry and switch to Far on exit. Finish shows the final animation and
 * deactivates her.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

//隐藏小女孩
public class HLStaffGirl : MonoBehaviour
{
    public HLStaff staff;
    
    /// <summary>
    /// 小女孩移动
    /// </summary>
    public void Moving()
    {
        Vector3 pos = this.transform.position + Vector3.right * Time.deltaTime * staff.girlSpeed;
        this.transform.position = pos;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Respawn")
        {
            // Taking the offset at the moment of entry keeps the camera at its current distance
            // instead of jumping.
            Vector3 deltaPos = staff.staffCamera.transform.position - this.transform.position;            
            FollowTarget followTarget = staff.staffCamera.GetComponent<FollowTarget>();
            followTarget.offset = deltaPos;
            followTarget.enabled = true;
        }

        if (other.transform.tag == "Enemy")
        {
            // Needs an Animator on the enemy collider's own object.
            Animator enemyAnimator = other.transform.GetComponent<Animator>();
            enemyAnimator.SetBool("Near", true);
        }

        if (other.transform.tag == "MainCamera")
        {
            FollowTarget followTarget = staff.staffCamera.GetComponent<FollowTarget>();
            followTarget.enabled = false;
        }
        
        if(other.transform.tag == "Finish")
        {
            staff.finalAnimation.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            Animator enemyAnimator = other.transform.GetComponent<Animator>();
            enemyAnimator.SetBool("Near", false);
            enemyAnimator.SetBool("Far", true);
        }
    }
}
