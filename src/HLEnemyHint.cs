/*
 * Shows and hides the exclamation and question marks above an enemy and feeds its idle flag. Each
 * Show call enforces the enemyMarkCD cooldown, starts a coroutine that hides the mark after
 * enemyStayTime, and hides and re-arms the other mark. The question mark also sets the enemy idle,
 * which Update clears enemyStayTime seconds later. Awake needs child objects named ExclamatoryMark
 * and QuestionMark and an HLBehaviourAIEnemy on the parent.
 */
using UnityEngine;
using System.Collections;

public class HLEnemyHint : MonoBehaviour {
    private GameObject exclamatoryMark;
    private GameObject questionMark;

    private HLBehaviourAIEnemy enemyAI;

    private HLMainCharacter player;

    private float questionMarkTime;
    private float exclaMarkTime;

    private float idleTime;

    private bool showExclamatoryHint = true;
    private bool showQuestionHint = true;

    void Awake() {
        enemyAI = transform.parent.GetComponent<HLBehaviourAIEnemy>();
        exclamatoryMark = transform.Find("ExclamatoryMark").gameObject;
        questionMark = transform.Find("QuestionMark").gameObject;

        exclamatoryMark.SetActive(false);
        questionMark.SetActive(false);
    }

    void Update() {
        
        // With enemyStayTime 2 and idleTime 5, the enemy stops idling on the first frame after 7
        // seconds.
        if (enemyAI.isIdle && Time.time - idleTime > HLSingleton<HLGameController>.Instance.enemyStayTime) {
            this.enemyAI.isIdle = false;
        }
    }

    public void ShowExclamatoryMark() {
        // && binds tighter than ||, so the mark shows once the cooldown has passed while the hint
        // is armed, or on the first call while exclaMarkTime is still 0.
        if (Time.time - this.exclaMarkTime > HLSingleton<HLGameController>.Instance.enemyMarkCD && this.showExclamatoryHint || this.exclaMarkTime == 0.0f) {
            this.exclaMarkTime = Time.time;
            this.showExclamatoryHint = false;
            this.exclamatoryMark.SetActive(true);
            transform.parent.GetComponent<HLEnemy>().PlayFindPlayerAudio();
            StartCoroutine(HideExclamatoryMark());
        } 
        // The enemy leaves idle on every call, even one blocked by the cooldown.
        this.enemyAI.isIdle = false;
        
        this.showQuestionHint = true;
        this.questionMark.SetActive(false);
    }

    public void ShowQuestionMark() {
        // showQuestionHint stays false after a question mark until ShowExclamatoryMark re-arms it,
        // so a second question mark needs an exclamation in between once questionMarkTime is
        // nonzero.
        if (Time.time - this.questionMarkTime > HLSingleton<HLGameController>.Instance.enemyMarkCD && this.showQuestionHint || this.questionMarkTime == 0.0f) {
            this.questionMarkTime = Time.time;
            this.showQuestionHint = false;
            this.questionMark.SetActive(true);

            StartCoroutine(HideQuestionMark());

            this.enemyAI.isIdle = true;
            this.idleTime = Time.time;
        }
        
        this.showExclamatoryHint = true;
        this.exclamatoryMark.SetActive(false);
    }

    IEnumerator HideExclamatoryMark() {
        yield return new WaitForSeconds(HLSingleton<HLGameController>.Instance.enemyStayTime);
        exclamatoryMark.SetActive(false);
    }

    IEnumerator HideQuestionMark() {
        yield return new WaitForSeconds(HLSingleton<HLGameController>.Instance.enemyStayTime);
        questionMark.SetActive(false);
    }
}
