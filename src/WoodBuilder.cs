/*
 * Generates the mesh and collider of an octagonal post that stands in the middle of a unit block
 * cell: four half-width side quads, four diagonal corner quads, and eight-sided top and bottom
 * caps. Static tables hold the vertices, normals, per-vertex UVs and triangle lists of the ten
 * faces, indexed 0 to 9 in the same order in every table. The chunk path Build culls the six outer
 * faces against their neighbours and picks a crack frame from the block's data byte. BuildPuklina
 * replays that face sequence to write only the second UV set. Build(WoodBlock) makes a standalone
 * copy at the origin with no culling.
 */
using UnityEngine;

public class WoodBuilder {

	/// <summary>
	/// Face corners in unit-cell coordinates with y up. Sides span 0.25 to 0.75 along their edge of
	/// the cell, and the corner quads cut diagonally between neighbouring sides; for example,
	/// cornerBackRight runs from (0.75,0,0) to (1,0,0.25). Front, Left and cornerFrontRight go
	/// through BoxBuilder.Inverse, and their counterparts do not.
	/// </summary>
	static readonly Vector3[][] vertices = new Vector3[][] {
		BoxBuilder.Inverse(new Vector3[] { // Front
			new Vector3(0.25f, 0, 1),
			new Vector3(0.25f, 1, 1),
			new Vector3(0.75f, 1, 1),
			new Vector3(0.75f, 0, 1)

		}), new Vector3[] { // Back
			new Vector3(0.25f, 0, 0),
			new Vector3(0.25f, 1, 0),
			new Vector3(0.75f, 1, 0),
			new Vector3(0.75f, 0, 0)

		}, new Vector3[] { // Right
			new Vector3(1, 0, 0.25f),
			new Vector3(1, 1, 0.25f),
			new Vector3(1, 1, 0.75f),
			new Vector3(1, 0, 0.75f)

		}, BoxBuilder.Inverse(new Vector3[] { // Left
			new Vector3(0, 0, 0.25f),
			new Vector3(0, 1, 0.25f),
			new Vector3(0, 1, 0.75f),
			new Vector3(0, 0, 0.75f)

		}), new Vector3[] { // Top
			new Vector3(1, 1, 0.25f),
			new Vector3(0.75f, 1, 0),
			new Vector3(0.25f, 1, 0),
			new Vector3(0, 1, 0.25f),
			new Vector3(0, 1, 0.75f),
			new Vector3(0.25f, 1, 1),
			new Vector3(0.75f, 1, 1),
			new Vector3(1, 1, 0.75f)

		}, new Vector3[] { // Bottom
			new Vector3(1, 0, 0.25f),
			new Vector3(0.75f, 0, 0),
			new Vector3(0.25f, 0, 0),
			new Vector3(0, 0, 0.25f),
			new Vector3(0, 0, 0.75f),
			new Vector3(0.25f, 0, 1),
			new Vector3(0.75f, 0, 1),
			new Vector3(1, 0, 0.75f)

		}, BoxBuilder.Inverse(new Vector3[] { // cornerFrontRight
			new Vector3(0.75f, 0, 1),
			new Vector3(0.75f, 1, 1),
			new Vector3(1, 1, 0.75f),
			new Vector3(1, 0, 0.75f)

		}), new Vector3[] { // cornerBackLeft
			new Vector3(0, 0, 0.25f),
			new Vector3(0, 1, 0.25f),
			new Vector3(0.25f, 1, 0),
			new Vector3(0.25f, 0, 0)

		}, new Vector3[] { // cornerBackRight
			new Vector3(0.75f, 0, 0),
			new Vector3(0.75f, 1, 0),
			new Vector3(1, 1, 0.25f),
			new Vector3(1, 0, 0.25f)

		}, new Vector3[] { // cornerFrontLeft
			new Vector3(0.25f, 0, 1),
			new Vector3(0.25f, 1, 1),
			new Vector3(0, 1, 0.75f),
			new Vector3(0, 0, 0.75f)
		}
	};

	/// <summary>
	/// Normal per face index. Corners 6 to 9 reuse the axis directions of faces 0 to 3, so index 8
	/// (cornerBackRight) gets Vector3i.right rather than a diagonal.
	/// </summary>
	static readonly Vector3i[] directions = new Vector3i[] { Vector3i.forward, Vector3i.back, Vector3i.right, Vector3i.left,
		Vector3i.up, Vector3i.down, Vector3i.forward, Vector3i.back, Vector3i.right, Vector3i.left };

	/// <summary>
	/// Per-vertex UVs from BoxBuilder.ComputeTexCoord, projected for the matching side; each corner
	/// uses the side at index minus 6. BuildFace and BuildPuklina read entries 4 and 5 for the
	/// caps, while quads take their UVs from the Face rect.
	/// </summary>
	static readonly Vector2[][] texCoords = new Vector2[][] {
		ComputeTexCoords(vertices [0], CubeSide.Front),
		ComputeTexCoords(vertices [1], CubeSide.Back),
		ComputeTexCoords(vertices [2], CubeSide.Right),
		ComputeTexCoords(vertices [3], CubeSide.Left),
		ComputeTexCoords(vertices [4], CubeSide.Top),
		ComputeTexCoords(vertices [5], CubeSide.Bottom),
		ComputeTexCoords(vertices [6], CubeSide.Front),
		ComputeTexCoords(vertices [7], CubeSide.Back),
		ComputeTexCoords(vertices [8], CubeSide.Right),
		ComputeTexCoords(vertices [9], CubeSide.Left)
	};

	/// <summary>
	/// Triangle lists for the cap path. The top list is three groups of four: 0-1-2-3 is the back
	/// trapezoid (z 0 to 0.25), 4-5-6-7 is the front trapezoid, and 0-3-4-7 is the middle rectangle
	/// from z 0.25 to 0.75. Bottom reverses the order within each group, so it winds opposite to
	/// the top.
	/// </summary>
	static readonly int[][] indices = new int[][] {
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3, 4, 5, 6, 7, 0, 3, 4, 7),
		MeshBuilder.Triangulate (0, 3, 2, 1, 4, 7, 6, 5, 0, 7, 4, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3),
		MeshBuilder.Triangulate (0, 1, 2, 3)
	};

	/// <summary>
	/// Returns one UV per input vertex, in the same order; it runs only while the static tables are
	/// initialised.
	/// </summary>
	private static Vector2[] ComputeTexCoords(Vector3[] vertices, CubeSide side) {
		Vector2[] texs = new Vector2[vertices.Length];
		for (int i = 0; i < texs.Length; i++)
			texs [i] = BoxBuilder.ComputeTexCoord (vertices [i], side);
		return texs;
	}

	/// <summary>
	/// Emits the post for the block at index in chunk into both builders. Direction is fixed at
	/// FORWARD and passed to every visibility, vertex and normal call. data above 0 selects the
	/// crack overloads, and data 0 selects the overloads that write CrackUV.uvs[0].
	/// </summary>
	public static void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		WoodBlock wood = (WoodBlock) block.block;
		BlockDirection direction = BlockDirection.FORWARD;
		float hp = block.block.hp;
		byte data = block.data;
		if (data > 0) {
			int puknutie = 0;
			// data/(15/hp) rescales data from 0–15 onto 0–hp, the rest of hp is divided by
			// hp/pukTex, and 0.2 is added before truncating. Example with hp 10, pukTex 4 and data
			// 3: 3/1.5 = 2, (10−2)/2.5 = 3.2, plus 0.2 gives 3.4, truncated to 3, and Min keeps 3.
			// data 15 gives 0/2.5 + 0.2, which truncates to 0, so larger data selects a lower
			// frame.
			puknutie = Mathf.Min(Builder.pukTex - 1, (int)((hp-data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
			if (IsFaceVisible(index, CubeSide.Front, direction, chunk))
				BuildFace(meshBuilder, 0, wood.sideLOD0, wood.sideLOD1, direction, pos, puknutie);
			if (IsFaceVisible(index, CubeSide.Back, direction, chunk))
				BuildFace(meshBuilder, 1, wood.sideLOD0, wood.sideLOD1, direction, pos, puknutie);
			if (IsFaceVisible(index, CubeSide.Right, direction, chunk))
				BuildFace(meshBuilder, 2, wood.sideLOD0, wood.sideLOD1, direction, pos, puknutie);
			if (IsFaceVisible(index, CubeSide.Left, direction, chunk))
				BuildFace(meshBuilder, 3, wood.sideLOD0, wood.sideLOD1, direction, pos, puknutie);
			if (IsFaceVisible (index, CubeSide.Top, direction, chunk))
				BuildFace (meshBuilder, 4, wood.topAndBottomLOD0, wood.topAndBottomLOD1, direction, pos, puknutie);
			if (IsFaceVisible (index, CubeSide.Bottom, direction, chunk))
				BuildFace (meshBuilder, 5, wood.topAndBottomLOD0, wood.topAndBottomLOD1, direction, pos, puknutie);
			// Corner quads skip the neighbour test because they lie inside the cell, away from its
			// boundary, where no adjacent block covers them.
			BuildFace(meshBuilder, 6, wood.cornerLOD0, wood.cornerLOD1, direction, pos, puknutie);
			BuildFace(meshBuilder, 7, wood.cornerLOD0, wood.cornerLOD1, direction, pos, puknutie);
			BuildFace(meshBuilder, 8, wood.cornerLOD0, wood.cornerLOD1, direction, pos, puknutie);
			BuildFace(meshBuilder, 9, wood.cornerLOD0, wood.cornerLOD1, direction, pos, puknutie);
			// Collider faces repeat the same visibility tests and take their material IDs from the
			// LOD0 faces only.
			if (wood.createCollider) {

				if (IsFaceVisible(index, CubeSide.Front, direction, chunk))
					BuildColliderFace(colliderBuilder, 0, wood.sideLOD0, direction, pos, puknutie);
				if (IsFaceVisible(index, CubeSide.Back, direction, chunk))
					BuildColliderFace(colliderBuilder, 1, wood.sideLOD0, direction, pos, puknutie);
				if (IsFaceVisible(index, CubeSide.Right, direction, chunk))
					BuildColliderFace(colliderBuilder, 2, wood.sideLOD0, direction, pos, puknutie);
				if (IsFaceVisible(index, CubeSide.Left, direction, chunk))
					BuildColliderFace(colliderBuilder, 3, wood.sideLOD0, direction, pos, puknutie);
				if (IsFaceVisible (index, CubeSide.Top, direction, chunk))
					BuildColliderFace (colliderBuilder, 4, wood.topAndBottomLOD0, direction, pos, puknutie);
				if (IsFaceVisible (index, CubeSide.Bottom, direction, chunk))
					BuildColliderFace (colliderBuilder, 5, wood.topAndBottomLOD0, direction, pos, puknutie);
				BuildColliderFace(colliderBuilder, 6, wood.cornerLOD0, direction, pos, puknutie);
				BuildColliderFace(colliderBuilder, 7, wood.cornerLOD0, direction, pos, puknutie);
				BuildColliderFace(colliderBuilder, 8, wood.cornerLOD0, direction, pos, puknutie);
				BuildColliderFace(colliderBuilder, 9, wood.cornerLOD0, direction, pos, puknutie);
			}
		} else {
			// Undamaged path: the same faces and tests, with crack frame 0 written by the shorter
			// overloads.
			if (IsFaceVisible(index, CubeSide.Front, direction, chunk))
				BuildFace(meshBuilder, 0, wood.sideLOD0, wood.sideLOD1, direction, pos);
			if (IsFaceVisible(index, CubeSide.Back, direction, chunk))
				BuildFace(meshBuilder, 1, wood.sideLOD0, wood.sideLOD1, direction, pos);
			if (IsFaceVisible(index, CubeSide.Right, direction, chunk))
				BuildFace(meshBuilder, 2, wood.sideLOD0, wood.sideLOD1, direction, pos);
			if (IsFaceVisible(index, CubeSide.Left, direction, chunk))
				BuildFace(meshBuilder, 3, wood.sideLOD0, wood.sideLOD1, direction, pos);
			if (IsFaceVisible (index, CubeSide.Top, direction, chunk))
				BuildFace (meshBuilder, 4, wood.topAndBottomLOD0, wood.topAndBottomLOD1, direction, pos);
			if (IsFaceVisible (index, CubeSide.Bottom, direction, chunk))
				BuildFace (meshBuilder, 5, wood.topAndBottomLOD0, wood.topAndBottomLOD1, direction, pos);
			BuildFace(meshBuilder, 6, wood.cornerLOD0, wood.cornerLOD1, direction, pos);
			BuildFace(meshBuilder, 7, wood.cornerLOD0, wood.cornerLOD1, direction, pos);
			BuildFace(meshBuilder, 8, wood.cornerLOD0, wood.cornerLOD1, direction, pos);
			BuildFace(meshBuilder, 9, wood.cornerLOD0, wood.cornerLOD1, direction, pos);
			if (wood.createCollider) {

				if (IsFaceVisible(index, CubeSide.Front, direction, chunk))
					BuildColliderFace(colliderBuilder, 0, wood.sideLOD0, direction, pos);
				if (IsFaceVisible(index, CubeSide.Back, direction, chunk))
					BuildColliderFace(colliderBuilder, 1, wood.sideLOD0, direction, pos);
				if (IsFaceVisible(index, CubeSide.Right, direction, chunk))
					BuildColliderFace(colliderBuilder, 2, wood.sideLOD0, direction, pos);
				if (IsFaceVisible(index, CubeSide.Left, direction, chunk))
					BuildColliderFace(colliderBuilder, 3, wood.sideLOD0, direction, pos);
				if (IsFaceVisible (index, CubeSide.Top, direction, chunk))
					BuildColliderFace (colliderBuilder, 4, wood.topAndBottomLOD0, direction, pos);
				if (IsFaceVisible (index, CubeSide.Bottom, direction, chunk))
					BuildColliderFace (colliderBuilder, 5, wood.topAndBottomLOD0, direction, pos);
				BuildColliderFace(colliderBuilder, 6, wood.cornerLOD0, direction, pos);
				BuildColliderFace(colliderBuilder, 7, wood.cornerLOD0, direction, pos);
				BuildColliderFace(colliderBuilder, 8, wood.cornerLOD0, direction, pos);
				BuildColliderFace(colliderBuilder, 9, wood.cornerLOD0, direction, pos);
			}
		}
	}

	/// <summary>
	/// Writes only the second UV set. It replays the face order and visibility tests of Build and
	/// makes the same AddTexCoords2 call Build makes for each face: crack UVs alone for quads, and
	/// the cap's texCoords plus crack UVs for top and bottom. No vertices, indices or collider data
	/// are touched.
	/// </summary>
	public static void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		WoodBlock wood = (WoodBlock) block.block;
		BlockDirection direction = BlockDirection.FORWARD;
		float hp = block.block.hp;
		byte data = block.data;
		if (data > 0) {
			int puknutie = 0;
			// Same crack-frame formula as Build; if the two differ, this pass writes a different
			// frame from the one the mesh was built with.
			puknutie = Mathf.Min(Builder.pukTex-1, (int)((hp-data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
			if (IsFaceVisible(index, CubeSide.Front, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			if (IsFaceVisible(index, CubeSide.Back, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			if (IsFaceVisible(index, CubeSide.Right, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			if (IsFaceVisible(index, CubeSide.Left, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			if (IsFaceVisible (index, CubeSide.Top, direction, chunk))
				meshBuilder.AddTexCoords2 (texCoords [4], CrackUV.uvs [puknutie]);
			if (IsFaceVisible (index, CubeSide.Bottom, direction, chunk))
				meshBuilder.AddTexCoords2 (texCoords [5], CrackUV.uvs [puknutie]);
			// The four corner quads, added without a test, as in Build.
			meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[puknutie]);
		} else {
			if (IsFaceVisible(index, CubeSide.Front, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			if (IsFaceVisible(index, CubeSide.Back, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			if (IsFaceVisible(index, CubeSide.Right, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			if (IsFaceVisible(index, CubeSide.Left, direction, chunk))
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			if (IsFaceVisible (index, CubeSide.Top, direction, chunk))
				meshBuilder.AddTexCoords2 (texCoords [4], CrackUV.uvs [0]);
			if (IsFaceVisible (index, CubeSide.Bottom, direction, chunk))
				meshBuilder.AddTexCoords2 (texCoords [5], CrackUV.uvs [0]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
		}
	}


	/// <summary>
	/// Maps side through CubeBlock.TransformSide for dir, then fetches the neighbour on the
	/// resulting side. The face shows when that neighbour is empty, or when IsInVisible is true and
	/// IsWood is false. A visible block or another wood block hides it, so two touching posts drop
	/// the side quads they share. A side matching none of the six cases returns false.
	/// </summary>
	static bool IsFaceVisible(int index, CubeSide side, BlockDirection dir, Chunk chunk) {
		side = CubeBlock.TransformSide(side, dir);
		if (side == CubeSide.Front) {
			DataBlock front = chunk.GetFrontBlock (index);
			return front.IsEmpty () || (front.IsInVisible () && !front.IsWood());
		} else if (side == CubeSide.Back) {
			DataBlock back = chunk.GetBackBlock (index);
			return back.IsEmpty () || (back.IsInVisible () && !back.IsWood());
		} else if (side == CubeSide.Right) {
			DataBlock right = chunk.GetRightBlock (index);
			return right.IsEmpty () || (right.IsInVisible () && !right.IsWood());
		} else if (side == CubeSide.Left) {
			DataBlock left = chunk.GetLeftBlock (index);
			return left.IsEmpty () || (left.IsInVisible () && !left.IsWood());
		} else if (side == CubeSide.Top) {
			DataBlock top = chunk.GetTopBlock (index);
			return top.IsEmpty () || (top.IsInVisible () && !top.IsWood());
		} else if (side == CubeSide.Bottom) {
			DataBlock bottom = chunk.GetBottomBlock (index);
			return bottom.IsEmpty () || (bottom.IsInVisible () && !bottom.IsWood());
		}
		return false;
	}

	/// <summary>
	/// Checks the six neighbours in the order front, back, right, left, top, bottom. It returns
	/// true at the first non-empty neighbour whose water flag is set or that IsFluid reports; empty
	/// neighbours are skipped without either test.
	/// </summary>
	public static bool NeighborIsWater(int index, Chunk chunk) {
		DataBlock temp = chunk.GetFrontBlock (index);
		if (!temp.IsEmpty ()) {
			if (temp.water || temp.IsFluid ()) {
				return true;
			}
		}
		temp = chunk.GetBackBlock (index);
		if (!temp.IsEmpty ()) {
			if (temp.water || temp.IsFluid()) {
				return true;
			}
		}
		temp = chunk.GetRightBlock (index);
		if (!temp.IsEmpty ()) {
			if (temp.water || temp.IsFluid()) {
				return true;
			}
		}
		temp = chunk.GetLeftBlock (index);
		if (!temp.IsEmpty ()) {
			if (temp.water || temp.IsFluid()) {
				return true;
			}
		}
		temp = chunk.GetTopBlock (index);
		if (!temp.IsEmpty ()) {
			if (temp.water || temp.IsFluid()) {
				return true;
			}
		}
		temp = chunk.GetBottomBlock (index);
		if (!temp.IsEmpty ()) {
			if (temp.water || temp.IsFluid()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds one face with crack frame 0. Quads (0–3 and 6–9) use the single-face calls with the
	/// Face rect as UVs for both LODs, while caps 4 and 5 use the index and UV tables for both
	/// LODs. Each face also appends a BlockTopology record.
	/// </summary>
	static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, BlockDirection direction, LocalPosition pos) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
			builder.AddVertices(vertices[index], pos, direction);
			builder.AddFaceNormal(directions[index], direction);
			builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
			builder.AddTexCoords2 (CrackUV.uvs[0]);
			// Corners take the topology type of the side at the same offset: index 8
			// (cornerBackRight) gives 8 − 6 = 2, as the Right quad does. Sides keep their own
			// index.
			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)((byte)(index < 6 ? index : index - 6))));
		} else {
			// This is the cap's vertex count (8); it is passed as the normal count to AddNormals
			// and stored in the topology record.
			int startIndex = vertices [index].Length;
			builder.AddIndices (indices [index], indices [index], faceLOD0.materialID, faceLOD1.materialID);
			builder.AddVertices (vertices [index], pos, direction);
			builder.AddTexCoords (texCoords [index], texCoords [index], faceLOD0.rect, faceLOD1.rect);
			builder.AddTexCoords2 (texCoords [index], CrackUV.uvs [0]);
			builder.AddNormals (directions [index], startIndex, direction);
			// Caps record topology type 6 together with that count and the index cast to CubeSide.
			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)((byte)6), startIndex, (CubeSide)index));
		}
	}

	/// <summary>
	/// Crack variant of the overload above: the second UV set uses CrackUV.uvs[puknutie], so
	/// puknutie must be a valid index into that table.
	/// </summary>
	static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, BlockDirection direction, LocalPosition pos, int puknutie) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
			builder.AddVertices(vertices[index], pos, direction);
			builder.AddFaceNormal(directions[index], direction);
			builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
			builder.AddTexCoords2 (CrackUV.uvs[puknutie]);
			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)((byte)(index < 6 ? index : index - 6))));
		} else {
			int startIndex = vertices [index].Length;
			builder.AddIndices (indices [index], indices [index], faceLOD0.materialID, faceLOD1.materialID);
			builder.AddVertices (vertices [index], pos, direction);
			builder.AddTexCoords (texCoords [index], texCoords [index], faceLOD0.rect, faceLOD1.rect);
			builder.AddTexCoords2 (texCoords [index], CrackUV.uvs [puknutie]);
			builder.AddNormals (directions [index], startIndex, direction);
			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)((byte)6), startIndex, (CubeSide)index));
		}
	}

	/// <summary>
	/// Preview overload with no direction. Only faces other than 4 and 5 emit anything, so
	/// Build(WoodBlock) adds its top and bottom through the overloads that take a direction.
	/// </summary>
	public static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, LocalPosition pos, int puknutie) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
			builder.AddVertices(vertices[index], pos);
			builder.AddFaceNormal(directions[index]);
			builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
			builder.AddTexCoords2 (CrackUV.uvs[puknutie]);

			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)((byte)(index < 6 ? index : index - 6))));
		}
	}

	/// <summary>
	/// Crack-free preview variant used by Build(WoodBlock) for the quads; it writes CrackUV.uvs[0]
	/// as the second UV set.
	/// </summary>
	public static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, LocalPosition pos) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
			builder.AddVertices(vertices[index], pos);
			builder.AddFaceNormal(directions[index]);
			builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
			builder.AddTexCoords2 (CrackUV.uvs[0]);

			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)((byte)(index < 6 ? index : index - 6))));
		}
	}

	/// <summary>
	/// Collider face: adds only indices carrying the LOD0 material and the vertices for the given
	/// direction, with no normals or UVs. Caps use the shared triangle table, and quads use the
	/// single-face indices.
	/// </summary>
	static void BuildColliderFace(ColliderBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(face.materialID);
			builder.AddVertices(vertices[index], pos, direction);
		} else {
			builder.AddIndices (indices [index], face.materialID);
			builder.AddVertices (vertices [index], pos, direction);
		}
	}

	static void BuildColliderFace(ColliderBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos, int puknutie) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(face.materialID);
			builder.AddVertices(vertices[index], pos, direction);
		} else {
			builder.AddIndices (indices [index], face.materialID);
			builder.AddVertices (vertices [index], pos, direction);
		}
	}

	/// <summary>
	/// Preview collider variants skip indices 4 and 5, just as the preview BuildFace does, so
	/// Build(WoodBlock) adds the collider caps through the direction overload.
	/// </summary>
	public static void BuildColliderFace(ColliderBuilder builder, int index, Face face, LocalPosition pos, int puknutie) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(face.materialID);
			builder.AddVertices(vertices[index], pos);
		}
	}

	public static void BuildColliderFace(ColliderBuilder builder, int index, Face face, LocalPosition pos) {
		if (index < 4 || index > 5) {
			builder.AddFaceIndices(face.materialID);
			builder.AddVertices(vertices[index], pos);
		}
	}

	/// <summary>
	/// Builds a standalone post at LocalPosition.zero for use outside a chunk, with all ten faces,
	/// no neighbour tests and crack frame 0 throughout.
	/// </summary>
	public static ReturnBuilder Build(WoodBlock wood) {
		MeshBuilder meshBuilder = new MeshBuilder();
		ColliderBuilder colliderBuilder = new ColliderBuilder ();

		LocalPosition pos = LocalPosition.zero;
		BuildFace(meshBuilder, 0, wood.sideLOD0, wood.sideLOD1, pos);
		BuildFace(meshBuilder, 1, wood.sideLOD0, wood.sideLOD1, pos);
		BuildFace(meshBuilder, 2, wood.sideLOD0, wood.sideLOD1, pos);
		BuildFace(meshBuilder, 3, wood.sideLOD0, wood.sideLOD1, pos);
		BuildFace (meshBuilder, 4, wood.topAndBottomLOD0, wood.topAndBottomLOD1, BlockDirection.FORWARD, pos);
		BuildFace (meshBuilder, 5, wood.topAndBottomLOD0, wood.topAndBottomLOD1, BlockDirection.FORWARD, pos);
		BuildFace(meshBuilder , 6, wood.cornerLOD0, wood.cornerLOD1, pos);
		BuildFace(meshBuilder, 7, wood.cornerLOD0, wood.cornerLOD1, pos);
		BuildFace(meshBuilder, 8, wood.cornerLOD0, wood.cornerLOD1, pos);
		BuildFace(meshBuilder, 9, wood.cornerLOD0, wood.cornerLOD1, pos);
		// When createCollider is false, the collider builder is still returned, with nothing added
		// to it.
		if (wood.createCollider) {
			BuildColliderFace (colliderBuilder, 0, wood.sideLOD0, pos);
			BuildColliderFace (colliderBuilder, 1, wood.sideLOD0, pos);
			BuildColliderFace (colliderBuilder, 2, wood.sideLOD0, pos);
			BuildColliderFace (colliderBuilder, 3, wood.sideLOD0, pos);
			BuildColliderFace (colliderBuilder, 4, wood.topAndBottomLOD0, BlockDirection.FORWARD, pos);
			BuildColliderFace (colliderBuilder, 5, wood.topAndBottomLOD0, BlockDirection.FORWARD, pos);
			BuildColliderFace (colliderBuilder, 6, wood.cornerLOD0, pos);
			BuildColliderFace (colliderBuilder, 7, wood.cornerLOD0, pos);
			BuildColliderFace (colliderBuilder, 8, wood.cornerLOD0, pos);
			BuildColliderFace (colliderBuilder, 9, wood.cornerLOD0, pos);
		}
		return new ReturnBuilder(meshBuilder, colliderBuilder);
	}
}
