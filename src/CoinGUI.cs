/*
 * A static registry of coins and the touch handler that picks them: Start publishes this transform
 * as the point picked coins fly to and creates the list Coin.Start fills, and OnEnable hooks
 * OnTouch to Gesture's touch and mouse events.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinGUI : MonoBehaviour 
{
	public static Transform instance;
	public static List<Transform> listCoins;

	// Use this for initialization
	void Start () {
		instance	=	transform;
		listCoins	=	new List<Transform>();
	}

	public static void AddCoin(Transform coin)
	{
		listCoins.Add(coin);
	}

	public static void RemoveCoin(Transform coin)
	{
		listCoins.Remove(coin);
	}

    void OnTouch(Vector2 pos)
    {
    	Vector2 pointClick		=	new Vector2(Camera.main.camera.ScreenToWorldPoint(pos).x,
    											Camera.main.camera.ScreenToWorldPoint(pos).y);

		Vector2 posCoin;

		// Every coin within 75 units of the touch in x and y gets OnClick and leaves the list;
		// destroyed entries are pruned, and i-- revisits the index the removal shifted.
		for(int i = 0; i < listCoins.Count; i++)
		{

			if (listCoins[i] != null)
			{
				posCoin.x		=	listCoins[i].position.x;
				posCoin.y		=	listCoins[i].position.y;

					if (Vector2.Distance(pointClick, posCoin) < 75.0f)
					{
						listCoins[i].SendMessage("OnClick");
						listCoins.RemoveAt(i);
						i--;
					}
				
			}
			else
			{
				listCoins.RemoveAt(i);
				i--;
			}
		}
    }
	
	void OnEnable()
    {
        Gesture.onTouchE += OnTouch;
        Gesture.onMouse1DownE += OnTouch;
    }
	
    void OnDisable()
    {
        Gesture.onTouchE -= OnTouch;
        Gesture.onMouse1DownE -= OnTouch;
    }

}
