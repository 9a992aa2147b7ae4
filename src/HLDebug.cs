/*
 * Debug actions for the main character, a single test enemy, camera image effects, quality level
 * and traps; each method reads scene state at call time.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class HLDebug : MonoBehaviour {
    public GameObject EnemyPrefab;
    public GameObject TrapTriggerPrefab;
    public GameObject TestEnemy;

    public void PlayerDeath() {
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().Die();
    }

    public void PlayerHurt() {
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().Hurt(1);
    }

    public void EnemyHurt(GameObject enemy) {
    }

    public void EnemyDead(GameObject enemy) {
    }

    public void SpawnEnemy() {
        // Destroying the previous instance first keeps at most one test enemy in the scene.
        if (TestEnemy != null) {
            Destroy(TestEnemy);
        }

        Vector3 pos = HLSingleton<HLGameController>.Instance.MainCharacter.transform.position;
        // The offset of 5 on x and z spawns it about 7.07 units away diagonally, at the
        // character's height.
        pos.x += 5;
        pos.z += 5;

        TestEnemy = Instantiate(EnemyPrefab);
        TestEnemy.transform.position = pos;
    }

    public void SwitchEdgeDetection() {
        // isActiveAndEnabled is also false on an inactive camera object, so the toggle writes
        // enabled as the opposite of that combined state.
        bool wasOn = Camera.main.GetComponent<EdgeDetection>().isActiveAndEnabled;
        Camera.main.GetComponent<EdgeDetection>().enabled = !wasOn;
    }

    public void SwitchTonemapping() {
        bool wasOn = Camera.main.GetComponent<Tonemapping>().isActiveAndEnabled;
        Camera.main.GetComponent<Tonemapping>().enabled = !wasOn;
    }

    public void SwitchBlur() {
        bool wasOn = Camera.main.GetComponent<VignetteAndChromaticAberration>().isActiveAndEnabled;
        Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = !wasOn;
    }

    public void SwitchBloom() {
        bool wasOn = Camera.main.GetComponent<BloomOptimized>().isActiveAndEnabled;
        Camera.main.GetComponent<BloomOptimized>().enabled = !wasOn;
    }

    public void LowQuality() {
        // The second argument applies expensive changes, such as antialiasing, at once; index 0 is
        // the first level in the project's quality list.
        QualitySettings.SetQualityLevel(0, true);
    }

    public void MidQuality() {
        QualitySettings.SetQualityLevel(1, true);
    }

    public void SpawnTrap() {
        GameObject trap = Instantiate(TrapTriggerPrefab);
        Vector3 pos = HLSingleton<HLGameController>.Instance.MainCharacter.transform.position;
        // y is set to 0 so the trap sits at ground height under the character.
        pos.y = 0;
        trap.transform.position = pos;
    }
}
