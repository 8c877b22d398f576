/*
 * Attribute types that tag classes or interfaces with keyed asset links, each giving a key, the
 * expected asset type and an allowImplementation flag. The subclasses fix the type (Texture,
 * Material, TextAsset, GameObject) or the key ("Prefab", "Text"), which keeps declarations short.
 * DBTextAttribute stands apart from the rest and carries only a key.
 */
using UnityEngine;
using System;

namespace Vellatix
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple=true)]
    public class DBObjectAttribute : Attribute
    {
		public readonly string key;
		public readonly Type type;
		public readonly bool allowImplementation;

        /// <summary>
        /// allowImplementation defaults to false here.
        /// </summary>
        public DBObjectAttribute(string key, Type type)
            : this(key, type, false)
        {
        }

        public DBObjectAttribute(string key, Type type, bool allowImplementation)
        {
			this.key = key;
			this.type = type;
			this.allowImplementation = allowImplementation;
        }
    }

    public class DBScriptableObjectAttribute : DBObjectAttribute
	{
        public DBScriptableObjectAttribute(string key, Type type)
			: base(key, type)
		{
		}
	}
	
	public class DBTextureAttribute : DBObjectAttribute
	{
		public DBTextureAttribute(string key) : base(key, typeof(Texture))
		{
		}
	}
	
	public class DBMaterialAttribute : DBObjectAttribute
	{
		public DBMaterialAttribute(string key) : base(key, typeof(Material))
		{
		}
	}
	
	public class DBComponentAttribute : DBObjectAttribute
	{
		public DBComponentAttribute(string key, Type type)
			: base(key, type)
		{
		}

        public DBComponentAttribute(string key, Type type, bool allowImplementation)
			: base(key, type, allowImplementation)
		{
		}
	}
	
	/// <summary>
	/// At most one DBPrefabAttribute may appear per class or interface. Its key is always "Prefab",
	/// and its type defaults to GameObject.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple=false)]
	public class DBPrefabAttribute : DBComponentAttribute
	{
		public DBPrefabAttribute()
			: this(typeof(GameObject))
		{
		}

		public DBPrefabAttribute(Type type)
			: this(type, false)
		{
		}

		public DBPrefabAttribute(bool allowImplementation)
			: this(typeof(GameObject), allowImplementation)
		{
		}

		public DBPrefabAttribute(Type type, bool allowImplementation)
			: base("Prefab", type, allowImplementation)
		{
		}
	}
	
	public class DBTextAssetAttribute : DBObjectAttribute
	{
		/// <summary>
		/// Without an explicit key, the text asset uses the key "Text".
		/// </summary>
		public DBTextAssetAttribute() : base("Text", typeof(TextAsset))
		{
		}

		public DBTextAssetAttribute(string key) : base(key, typeof(TextAsset))
		{
		}
	}
	
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple=true)]
	public class DBTextAttribute : Attribute
	{
		public readonly string key;

		public DBTextAttribute(string key)
		{
			this.key = key;
		}

		public DBTextAttribute(string key, string[] args) : this(key)
		{
		}
	}
}
