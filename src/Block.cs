using System.Reflection;
using UnityEngine;

/// <summary>
/// A block type held by BlockSet. Its blockID is its place in the set. Subclasses build the
/// block's mesh and decide where it may be placed; the item fields describe it in the inventory.
/// </summary>
public abstract class Block : UnityEngine.Object
{
	public int blockID;
	public float hp;
	public bool createCollider;
	public bool canPuklina;
	public bool canBeDamaged;
	public float minDamageNaVypadnutie;
	public float pravdepZiskaniaNovehoItemu;
	public Block newItem;
	public float damage;
	public int glow;

	public Texture2D icon;
	public string itemName;
	public bool ibaBuranie;
	public bool ostatne;
	public bool oblecenie;
	public bool prsten;
	public bool bag;
	public bool sip;
	public bool jedlo;
	public bool voda;
	public bool boat;
	public int oblecenie_typ;
	public int oblecenie_decrease;
	public int bag_int;
	public int boat_int;
	public int voda_int;
	public int jedlo_int;

	/// <summary>
	/// Takes the block's place in the set as its id and registers the material of each Face
	/// field with the set: fields named ...LOD1 in the LOD1 list, the others in the LOD0 list.
	/// </summary>
	public void Init(BlockSet set, int index)
	{
		blockID = index;
		foreach (FieldInfo field in GetType().GetFields())
		{
			Face face = field.GetValue(this) as Face;
			if (face != null)
				face.materialID = field.Name.EndsWith("LOD1") ? set.AddLOD1MAterial(face.material) : set.AddLOD0MAterial(face.material);
		}
	}

	public abstract void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk);

	/// <summary>
	/// Adds only the crack UVs, one per face in the order Build adds the faces.
	/// </summary>
	public abstract void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk);

	/// <summary>
	/// The block alone at the origin, for previews.
	/// </summary>
	public abstract ReturnBuilder Build();

	public abstract Face GetPreviewFace();

	public virtual bool CanCreateBlock(Vector3i pos, BlockDirection direction)
	{
		return true;
	}

	public virtual bool CanCreateBlock(Vector3i pos, BlockDirection direction, out bool rightDoor)
	{
		rightDoor = false;
		return CanCreateBlock(pos, direction);
	}

	public virtual void OnBlockCreate(Vector3i pos, BlockDirection direction) { }
	public virtual void OnBlockDestroy(Vector3i pos) { }
	public virtual void OnNeighborBlockChanged(Vector3i pos, Vector3i neighborPos) { }

	public virtual bool IsSolidd(Vector3 pos)
	{
		return createCollider;
	}

	/// <summary>
	/// See-through: the faces of the blocks beside it stay visible.
	/// </summary>
	public virtual bool IsInVisible() { return false; }

	/// <summary>
	/// Lets light through; by default what is see-through does.
	/// </summary>
	public virtual bool IsAlpha() { return IsInVisible(); }

	public virtual bool IsLeaf() { return false; }
	public virtual bool IsGlass() { return false; }
	public virtual bool IsWood() { return false; }
	public virtual bool IsLadder() { return false; }
	public virtual bool IsDoor() { return false; }
	public virtual bool IsStoneLamp() { return false; }
	public virtual bool IsCoffeeTable() { return false; }
	public virtual bool IsBed() { return false; }

	public int GetIcoWidth() { return icon.width; }
	public int GetIcoHeight() { return icon.height; }
	public TextureFormat GetIcoFormat() { return icon.format; }
	public void GetIcoPixels(out Color[] pixels) { pixels = icon.GetPixels(); }
}
