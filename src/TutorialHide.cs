/*
 * Keeps its object parked far below the scene while the level's tutorial mode is on, then plays
 * its animation once and disables itself.
 */
using UnityEngine;

public class TutorialHide : MonoBehaviour {
    Transform transform;

    void Start () {
        transform = gameObject.GetComponent<Transform>();
    }

    void Update () {
        if (!GameManager.Instance.SetupInitLevel.tutorialMode) {
            animation.Play();
            this.enabled = false;
        } else {
            animation.Stop();
            transform.position = Vector3.down * 10000;
        }
    }
}
