// Stand-in of the Unity engine: not the engine, only the members that src/ and example/ call,
// so that the game's scripts build and run outside Unity. Whatever plays the engine's part
// (example/, tests/) makes the objects, sets Time.deltaTime and calls Update itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name{ set; get; }

		// Immediate here; the engine defers it to the end of the frame.
		public static void Destroy( Object obj ){
			GameObject gobj = obj as GameObject;
			if( gobj != null ){
				GameObject.s_Objects.Remove( gobj );
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		private List<Component> m_Components = new List<Component>();

		public GameObject( string i_Name ){
			name = i_Name;
			transform = (Transform)AddComponent( typeof(Transform) );
			s_Objects.Add( this );
		}

		public Transform transform{ private set; get; }

		public Renderer renderer{ get{ return GetComponent<Renderer>(); } }

		public Component AddComponent( Type i_Type ){
			Component comp = (Component)Activator.CreateInstance( i_Type );
			comp.gameObject = this;
			m_Components.Add( comp );
			return comp;
		}

		public T GetComponent<T>() where T : Component {
			foreach( Component comp in m_Components ){
				if( comp is T ){
					return (T)comp;
				}
			}
			return null;
		}

		public static GameObject Find( string i_Name ){
			return s_Objects.Find( o => o.name == i_Name );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject{ internal set; get; }
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		public Vector3 position{ set; get; }
		public Transform parent{ set; get; }
	}

	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2( float i_X, float i_Y ){ x = i_X; y = i_Y; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3( float i_X, float i_Y, float i_Z ){ x = i_X; y = i_Y; z = i_Z; }
		public static implicit operator Vector2( Vector3 v ){ return new Vector2( v.x, v.y ); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color( float i_R, float i_G, float i_B, float i_A ){ r = i_R; g = i_G; b = i_B; a = i_A; }
	}

	// Setters copy the array, as the engine does.
	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Color[] m_Colors = new Color[0];
		private Vector2[] m_UV = new Vector2[0];
		private int[] m_Triangles = new int[0];

		public Vector3[] vertices{ set{ m_Vertices = (Vector3[])value.Clone(); } get{ return m_Vertices; } }
		public Color[] colors{ set{ m_Colors = (Color[])value.Clone(); } get{ return m_Colors; } }
		public Vector2[] uv{ set{ m_UV = (Vector2[])value.Clone(); } get{ return m_UV; } }
		public int[] triangles{ set{ m_Triangles = (int[])value.Clone(); } get{ return m_Triangles; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh{ set; get; }
	}

	public class Renderer : Component
	{
		public Material material{ set; get; }
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object { }

	public class Texture : Object { }

	public class Material : Object
	{
		public Material( Shader i_Shader ){ shader = i_Shader; }
		public Shader shader{ set; get; }
		public Texture mainTexture{ set; get; }
	}

	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		// max is excluded.
		public static int Range( int min, int max ){
			return s_Random.Next( min, max );
		}
	}

	public static class Debug
	{
		public static void Log( object message ){
			Console.WriteLine( message );
		}
	}

	public static class Time
	{
		// Set by whatever plays the engine's part before it calls Update.
		public static float deltaTime{ set; get; }
	}

	// Finds the Java class of that full name among the stand-ins of this assembly, and calls its
	// static methods by name.
	public class AndroidJavaClass
	{
		private Type m_Class;

		public AndroidJavaClass( string className ){
			m_Class = typeof(AndroidJavaClass).Assembly.GetType( className, true );
		}

		public void CallStatic( string methodName, params object[] args ){
			m_Class.GetMethod( methodName ).Invoke( null, args );
		}

		public T CallStatic<T>( string methodName, params object[] args ){
			return (T)m_Class.GetMethod( methodName ).Invoke( null, args );
		}
	}
}
