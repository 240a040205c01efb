using UnityEngine;

 /// <summary>
 /// 기본 Singleton 코드
 /// 인스턴스가 없으면 만들며, 있으면 반환한다.
 /// MonoBehaviour를 상속받은 클래스 사용시에만 가능
 /// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();

    protected GameObject	thisGameObject;
	protected Transform		thisTransform;

	/// <summary>
	/// 사용 예
	/// this.transform.position => thisTransform 으로 사용하면 this. 없이 사용 가능
	/// </summary>
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    // Reuses a component of type T already in the scene before creating one.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // With more than one T present, the first one found is returned and no new
                    // object is made.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        // Only reached when the scene has no T, so the new GameObject hosts the
                        // sole instance.
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                    }
                }

                return _instance;
            }
        }
    }

    /// <summary>
    /// 어플리케이션 종료시 Singleton SceneManager의 GameObject를 DESTROY 시킴.
    /// </summary>
    private void OnApplicationQuit()
    {
        // thisGameObject is only set by Init, so this has a target only after Init has run.
        DestroyImmediate(thisGameObject);
    }

	/// <summary>
	/// GameObject,Transform 컴포넌트를 캐싱하는 코드.
	/// this.gameObject나 this.transform으로 사용하는 부분을 줄이기 위해 선언하여 사용하면 좋다
	/// </summary>
	public virtual void Init()
	{
		thisGameObject	 = gameObject;
		thisTransform	 = transform;
		 
	}

	public virtual void Release()
	{

		// Drops the cached references; Init must run again before they are used.
		thisGameObject	= null;
		thisTransform	= null;
	}
}
