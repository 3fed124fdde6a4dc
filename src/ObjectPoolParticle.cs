/*
 * Pools inactive copies of a prefab, each carrying a T component. Create empties the pool and
 * instantiates a given count. Spawn pops a free entry and activates it, then starts a coroutine on
 * its component that returns it after the given time. Free entries sit on mObjStack, active ones
 * in mObjList, and mObjHash maps each component's hash-code string to its entry so that Despawn
 * can find it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolParticle<T> where T : MonoBehaviour {
	private GameObject			mPref;
	private Transform			mParent;
	private Stack<PoolData>		mObjStack		= new Stack<PoolData>();
	private List<PoolData>		mObjList		= new List<PoolData>();
	private Dictionary<string, PoolData>		mObjHash		= new Dictionary<string, PoolData>();
	
	public void Create(GameObject _pref, int _allocateCount, Transform _parent)
	{
		mObjStack.Clear();
		mObjList.Clear();
		mObjHash.Clear();
		
		mPref = _pref;
		mParent = _parent;
		
		for(int i=0; i<_allocateCount; i++)
		{
			AddObj();
		}
	}
	
	// 생성.
	private void AddObj()
	{
		GameObject obj = Object.Instantiate(mPref);
		obj.transform.parent = mParent;
		obj.transform.position = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		
		obj.SetActive(false);
		
		// 컴포넌트 연결.
		T mono = obj.GetComponent<T>();
		// Adds a T when the prefab lacks one, so every entry has a component to return and to run
		// coroutines on.
		if(object.Equals(mono, null))
		{
			mono = obj.AddComponent<T>();
		}
		
		PoolData data = new PoolData { component = mono, poolObject = obj, poolTrans = obj.transform };
		mObjHash.Add(data.component.GetHashCode().ToString(), data);
		mObjStack.Push(data);
	}
	
	public T Spawn(float _time)
	{
		// An empty stack grows the pool by one object, so the pool can grow past the count given
		// to Create.
		if(mObjStack.Count <= 0)
			Allocate();
		
		PoolData data = mObjStack.Pop();
		mObjList.Add(data);
		
		data.poolObject.SetActive(true);

		data.component.StartCoroutine(DespawnProcess(data, _time));
		
		return data.component;		
	}
	
	public void Despawn(T _obj)
	{
		string hashKey = _obj.GetHashCode().ToString();
		// Components that this pool did not create are ignored.
		if(mObjHash.ContainsKey(hashKey))
		{
			PoolData data = mObjHash[hashKey];
			mObjList.Remove(data);
			mObjStack.Push(data);
			
			// 비활성화.
			data.poolObject.SetActive(false);
		}
	}
	
	private System.Collections.IEnumerator DespawnProcess(PoolData _data, float _time)
	{
		yield return new WaitForSeconds(_time);
		Despawn(_data.component);
	}
	
	// 추가 할당.
	private void Allocate()
	{
		AddObj();
	}
	
	private class PoolData
	{
		public T component;
		public GameObject poolObject;
		public Transform poolTrans;
	}
}
