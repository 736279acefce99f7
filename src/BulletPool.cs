/*
 * Keeps a pool of disabled bullets, all created in Start. There are ListSize of them, or
 * DefaultListSize when ListSize is zero or less. GetFromPool hands bullets out from the front of
 * the list, and a bullet is added back at the end when it raises its expiry event. The static
 * Instance, set in Awake, gives other code access to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletPool : MonoBehaviour {

	private List<Bullet> Bullets;

	public int ListSize;

	public Transform BulletTransform;

	public static BulletPool Instance;

	public int DefaultListSize = 200;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	
		Bullets = new List<Bullet>();

		if(ListSize <= 0)
		{
			ListSize = DefaultListSize;
		}

		Bullets = new List<Bullet>();
		for(int i = 0; i < ListSize ; i++)
		{
			GameObject go = (Instantiate(BulletTransform) as Transform).gameObject;
			Bullet b = go.GetComponent<Bullet>();
			b.OnBulletExpired += HandleOnBulletExpired;

			Bullets.Add(b);
			b.enabled = false;
		}
	}


	public Bullet GetFromPool()
	{
		// An empty pool yields null, so callers must check before use.
		if(Bullets.Count == 0)
		{
			return null;
		}

		Bullet fromList =  Bullets[0];
		Bullets.RemoveAt(0);
		fromList.enabled = true;

		return fromList;

	}

	private void HandleOnBulletExpired(Bullet bullet) 
	{
		bullet.Reset();
		bullet.enabled = false;
		Bullets.Add(bullet);
	}
}
