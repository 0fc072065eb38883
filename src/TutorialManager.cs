/*
 * Runs a level's scripted tutorial from a list of event nodes set in the inspector, then shows
 * where to drop cats. Start reads a per-level try counter and runs the tutorial only on counts 0
 * and 2; any other count just adds a try and switches tutorial mode off. Initialize starts a chain
 * of TimerIndex coroutines and builds a helper entry for each node with a put-cat helper type.
 * Each TimerIndex waits the node's time, acts on its target and starts the next one, except hand
 * nodes, which wait for NextState. After the last node, Update watches the cat machine's column
 * index and swaps in each helper in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
	public static TutorialManager instance;
	/// <summary>
	/// Index into eventNodes of the node being timed or waited on; advanced by TimerIndex or by
	/// NextState.
	/// </summary>
	int currentIndex = 0;

	public GameObject circleHelperPrefab;

	public TutorialHand tutorialHand;
	public TutorialPickCatArrow pickCatArrow;

	public EventNode[] eventNodes;

	public GameObject tut_putBaseCat;
	public GameObject tut_putLoveCat;
	public GameObject tut_putBombCat;
	public List<EventPutCatNode> eventPutCatNodes = new List<EventPutCatNode>();

	public AudioClip nodeTutorial;

	bool putCatMode = false;
    /// <summary>
    /// Last column index read from CatMachineControllerCampaign; a lower non-negative value means a
    /// cat was used and the next helper is due.
    /// </summary>
    int lastIndexCatMachine = -1;
    /// <summary>
    /// Index of the next helper to show; the one on screen is at currentIndexPutCat - 1.
    /// </summary>
    int currentIndexPutCat = 0;

	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		int n = PlayerPrefsManager.GetTutorialTries(Application.loadedLevelName);

		tutorialHand.gameObject.SetActive(false);

		// Example: a count of 0 runs the tutorial and adds a try, 1 skips it and adds a try, and 2
		// resets the counter, adds a try and runs it again.
		if(n == 0 || n == 2) {	// Tutorial
			if(n == 0) {	// First time
				PlayerPrefsManager.AddTutorialTry(Application.loadedLevelName);
			} else if (n == 2) {
				PlayerPrefsManager.InitializeTutorialTries(Application.loadedLevelName);
				PlayerPrefsManager.AddTutorialTry(Application.loadedLevelName);
			}

			this.Initialize();
		} else {
			PlayerPrefsManager.AddTutorialTry(Application.loadedLevelName);
			GameManager.Instance.SetupInitLevel.tutorialMode = false;
		}
	}

	void Initialize () {
		// With no nodes, no timer starts and tutorial mode is left as it was.
		if(currentIndex < eventNodes.Length) {
			StartCoroutine(this.TimerIndex());
			GameManager.Instance.SetupInitLevel.tutorialMode = true;
		}
		
		tutorialHand.gameObject.SetActive(false);

		EventPutCatNode eventPutCatNode;

		for(int i = 0; i < eventNodes.Length; i++) {
			eventPutCatNode = new EventPutCatNode();
			if(eventNodes[i].typePutCatHelper == EventNode.TypePutCatHelper.NONE) continue;

			eventPutCatNode.targetPosition = eventNodes[i].target.transform.position;
			switch(eventNodes[i].typePutCatHelper) {
			case EventNode.TypePutCatHelper.BASE:
				// Base cat helpers sit 50 units above their target; love and bomb helpers sit on
				// it.
				eventPutCatNode.targetPosition += Vector3.up * 50;
				eventPutCatNode.putCatPrefab = tut_putBaseCat;
				break;
			case EventNode.TypePutCatHelper.LOVE:
				eventPutCatNode.putCatPrefab = tut_putLoveCat;
				break;
			case EventNode.TypePutCatHelper.BOMB:
				eventPutCatNode.putCatPrefab = tut_putBombCat;
				break;
			}

			eventPutCatNodes.Add(eventPutCatNode);
		}
	}

	void Update () {
		if(putCatMode) {
	        // Example: with lastIndexCatMachine at 3, a read of 2 shows the next helper and stores
	        // 2.
	        if (CatMachineControllerCampaign.Instance.indexColumnCat < lastIndexCatMachine && 0 <= CatMachineControllerCampaign.Instance.indexColumnCat) {
	        	lastIndexCatMachine = CatMachineControllerCampaign.Instance.indexColumnCat;
	        	NextPutCatState();
	        }
	        // A negative index ends put-cat mode and removes the helper still on screen.
	        if(CatMachineControllerCampaign.Instance.indexColumnCat < 0) {
	        	putCatMode = false;
	        	// Destroy
	        	Destroy(eventPutCatNodes[currentIndexPutCat - 1].targetInstance);
	        }
	    }
	}

	public void SetCurrentDroppableCat (DroppableBaseCat cat) {
		tutorialHand.currentDroppableCat = cat;
	}
	
	IEnumerator TimerIndex () {
		yield return new WaitForSeconds(eventNodes[currentIndex].time);

		// Only circle-cat and circle-zombie nodes play the tutorial sound.
		if(eventNodes[currentIndex].typeEventNode == EventNode.TypeEventNode.CIRCLE_CAT || eventNodes[currentIndex].typeEventNode == EventNode.TypeEventNode.CIRCLE_ZOMBIE)
			GameManager.Instance.Sound_Manager.PlaySoundEffect(nodeTutorial);

		switch(eventNodes[currentIndex].typeEventNode) {
		case EventNode.TypeEventNode.DELAY_PAUSE:
			break;
		case EventNode.TypeEventNode.ACTIVATION:
			eventNodes[currentIndex].target.SetActive(true);
			break;
		case EventNode.TypeEventNode.ANIMATION:
			eventNodes[currentIndex].target.SetActive(true);
			eventNodes[currentIndex].target.animation.Play();
			break;
		case EventNode.TypeEventNode.HAND:
			tutorialHand.gameObject.SetActive(true);
			tutorialHand.ActiveHand(eventNodes[currentIndex].target.transform);
			break;
		case EventNode.TypeEventNode.HAND_AND_ARROW:
			// The arrow shows at once; the hand follows after TimerHand's two-second wait.
			StartCoroutine(TimerHand());
			pickCatArrow.gameObject.SetActive(true);
			pickCatArrow.ActiveArrow();
			break;
		case EventNode.TypeEventNode.CIRCLE_CAT:
			CircleSim cs = ((GameObject) Instantiate(circleHelperPrefab, eventNodes[currentIndex].target.transform.position, Quaternion.identity)).GetComponent<CircleSim>();
			cs.ActiveHelp(eventNodes[currentIndex].target.transform, 0);
			break;
		case EventNode.TypeEventNode.CIRCLE_ZOMBIE:
			CircleSim cs2 = ((GameObject) Instantiate(circleHelperPrefab, eventNodes[currentIndex].target.transform.position, Quaternion.identity)).GetComponent<CircleSim>();
			cs2.ActiveHelp(eventNodes[currentIndex].target.transform, 1);
			break;
		case EventNode.TypeEventNode.CIRCLE_SCARY:
			CircleSim cs3 = ((GameObject) Instantiate(circleHelperPrefab, eventNodes[currentIndex].target.transform.position, Quaternion.identity)).GetComponent<CircleSim>();
			cs3.ActiveHelp(eventNodes[currentIndex].target.transform, 2);
			break;
		}

		// Hand nodes stop the chain here, and the next node starts only when NextState is called
		// from outside.
		if(eventNodes[currentIndex].typeEventNode != EventNode.TypeEventNode.HAND && eventNodes[currentIndex].typeEventNode != EventNode.TypeEventNode.HAND_AND_ARROW) {
			currentIndex++;
			if(currentIndex < eventNodes.Length) {
				StartCoroutine(TimerIndex());
			} else {
				GameManager.Instance.SetupInitLevel.tutorialMode = false;
				// PUT CAT MODE
				if(0 < eventPutCatNodes.Count) {
					putCatMode = true;
					// Stores the current column index so that only later drops trigger the next
					// helper.
					lastIndexCatMachine = CatMachineControllerCampaign.Instance.indexColumnCat;
					NextPutCatState();
				}
			}
		}
	}

	public void NextPutCatState () {
		// Spawns the helper for the current entry at its stored position, then removes the
		// previous one so only the newest stays.
		eventPutCatNodes[currentIndexPutCat].targetInstance = (GameObject) Instantiate(eventPutCatNodes[currentIndexPutCat].putCatPrefab, eventPutCatNodes[currentIndexPutCat].targetPosition, Quaternion.identity);
		if(0 < currentIndexPutCat) Destroy(eventPutCatNodes[currentIndexPutCat - 1].targetInstance);
		currentIndexPutCat++;
	}

	public void NextState () {
		// Continues the node chain after a hand node; when nodes run out here, tutorial mode and
		// put-cat mode are left unchanged.
		currentIndex++;
		if(currentIndex < eventNodes.Length) {
			StartCoroutine(TimerIndex());
		}
	}

	IEnumerator TimerHand () {
		yield return new WaitForSeconds(2f);
		tutorialHand.gameObject.SetActive(true);
		// Reads currentIndex after the wait, so the hand points at whichever node is current then.
		tutorialHand.ActiveHand(eventNodes[currentIndex].target.transform);
	}

	[System.Serializable]
	public class EventNode {
		public enum TypeEventNode {DELAY_PAUSE, ACTIVATION, ANIMATION, HAND, HAND_AND_ARROW, CIRCLE_CAT, CIRCLE_ZOMBIE, CIRCLE_SCARY}
		public TypeEventNode typeEventNode;

		public GameObject target;

		/// <summary>
		/// Seconds TimerIndex waits before acting on this node.
		/// </summary>
		public float time = 0.5f;

		public enum TypePutCatHelper {NONE, BASE, LOVE, BOMB}
		/// <summary>
		/// Any value other than NONE adds an EventPutCatNode in Initialize, in node order.
		/// </summary>
		public TypePutCatHelper typePutCatHelper = TypePutCatHelper.NONE;
	}

	[System.Serializable]
	public class EventPutCatNode {
		public GameObject putCatPrefab;
		/// <summary>
		/// Helper spawned by NextPutCatState; destroyed when the next helper appears or put-cat
		/// mode ends.
		/// </summary>
		public GameObject targetInstance;
		public Vector3 targetPosition;
	}
}
