using UnityEngine;

public class AsteroidManager : MonoBehaviour {

	public ObjectPooler asteroidPooler;
	public ObjectPooler asteroidObjPooler;
	public GameObject objectiveShell;
	public GameObject objMarkerShell;
	public GameObject scrollCatcher;
	public GameObject pushUpShell;
	public Vector3 astZVec = new Vector3(-1.5f, -1f, 0f);
	public float holeDepth = 1f;
	public float holeRadius = 0.5f;
	public float gravSizeCoeff = 2.5f;
	public LevelManager lM;

	/* Ordered triangle vertices for mesh, in groups of three:
	 * If the asteroid does not contain a scroll:
	 * 	- Outer region. Normals should be set to facing the z-direction
	 * 	- Filled region. Normals should be set to facing the opposite of the z-direction.
	 * 
	 * If the asteroid contains a scroll:
	 * 	- Outer region, specifically the two triangles surrounding the hole. 
	 * 		We have denomenclature for specific point in relation to the scroll vertex
	 * 			k: scroll, left point
	 * 			k+1: scroll, right point
	 * 			k+2: middle point
	 * 			k+3: opposite point on the right side of the hole
	 * 			k-1 : opposite point on the left side of the hole
	 * 		The triangles are as follows:
	 * 			k+1, k-1, k (left triangle)
	 * 			k+1, k-2, k-1 (left triangle)
	 * 			k+2, k-2, k+1 (left triangle)
	 * 			
	 * 			k, k+2, k+3 (right triangle)
	 * 			k-1, k+3, k (right triangle)
	 * 			k-1, k+4, k+3 (right triangle)
	 * 		Normals should be set to facing the z direction.
	 * 	- Filled region of the hole (the two triangles that create the ellipse). Normals should be set to face the z direction.
	 * 		The vertices for the ellipse region are pretty straighforward.
	 * 	- Filled region of the remaining elements.
	 * 
	 metatriangles, starting from 0 
	 * 		contains the exterior vertesx.
	 */

	private void Awake() {
		// Ties the radius to the depth and overrides any inspector value: holeDepth 1 gives
		// holeRadius 0.5, so the hole opening is as wide as it is deep.
		holeRadius = (holeDepth * 15f)/30f;
		lM = FindObjectOfType<LevelManager>();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// outerVerts[0] is the centre and 1..Length-1 are the rim in order. isHole 0 means no hole;
	/// any other value picks the rim vertex where the hole starts, with the next rim vertex closing
	/// it.
	/// </summary>
	public void GenerateAsteroid(Vector2[] outerVerts, Vector3 position, int isHole){
		GameObject astObj;
		// Hole asteroids come from the pool whose prefab carries the objective, marker, catcher
		// and push-up children that the later steps look up.
		if (isHole != 0) astObj = asteroidObjPooler.GetPooledObject();
		else astObj = asteroidPooler.GetPooledObject();
		Asteroid ast = astObj.GetComponent<Asteroid>();
		ast.transform.position = position;
		astObj.SetActive(true);
		Destroy(ast.GetComponent<MeshFilter>().mesh);
		ast.mesh = new Mesh();
		ast.mesh.Clear();
		ast.GetComponent<MeshFilter>().mesh = ast.mesh;
		ast.mesh.name = "Procedural Asteroid "+Time.time;
		bool containsScroll = true;
		// This check runs after the pooled object is activated and its mesh is assigned, so a
		// rejected index still leaves an active asteroid with an empty mesh.
		if (isHole >= outerVerts.Length){
			Debug.Log("isHole out of range, must be between 0 and outerVerts length (excl)");
			return;
		}
		if (isHole == 0) containsScroll = false;
		//we proceed with whatever is stored in containsScroll.

		int rightIndex, leftIndex;
		// The right neighbour wraps past the centre vertex: with 9 outerVerts and isHole 8,
		// rightIndex is 1. leftIndex is always the inner-ring vertex paired with rightIndex (rim i
		// pairs with inner i+Length-1).
		if (isHole == outerVerts.Length-1){
			rightIndex = 1;
			leftIndex = outerVerts.Length;
		}
		else {
			rightIndex = isHole+1;
			leftIndex = outerVerts.Length+isHole;
		}

		//Create vertices
		ast.vertices = new Vector3[(containsScroll ? outerVerts.Length*2 - 1 + 5 : outerVerts.Length*2-1)];
		ast.normals = new Vector3[ast.vertices.Length];
		Vector2[] uvs = new Vector2[ast.vertices.Length];
		Vector4[] tangents = new Vector4[ast.vertices.Length];
		Vector4 tangent = new Vector4(1f, 0f, 0f, -1f);
		int i, max;
		// The last 5 slots are skipped here and filled with hole vertices below.
		for (i = 0, max = (containsScroll ? ast.vertices.Length - 5 : ast.vertices.Length); i < max; i++){
			if (i == 0){ast.vertices[i] = new Vector3(outerVerts[i].x, outerVerts[i].y, astZVec.x);}
			else if (i < outerVerts.Length){ast.vertices[i] = new Vector3(outerVerts[i].x, outerVerts[i].y, astZVec.z);}
			//So, inner verts are described by vertex 0, and all vertices in between index 1 and outerVerts.Length - 1
			else {ast.vertices[i] = ast.vertices[i - (outerVerts.Length-1)] * Random.Range(.6f, .85f);ast.vertices[i].z = astZVec.y;}
		}

		/* ordering of hole vertices:
		 * starting with most negative x to most positive x, and if they have the same x, most negative y 
		 * to most positive y (as of 12/08/2015,5:30pm)
		 */
		if (containsScroll){
			// The hole always spans the chord from rim vertex isHole to its right neighbour.
			Vector3[] holeVerts = CalculateHoleVertices(outerVerts[isHole], outerVerts[rightIndex]);
			i = ast.vertices.Length - 5;
			for (int h = 0; i < ast.vertices.Length; i++, h++){
				ast.vertices[i] = holeVerts[h];
			}
			// The push-up must exist before the objective, because the objective keeps a reference
			// to it.
			PushUpSegment pU = CreatePushUp(holeVerts, ast.transform);
			CreateObjective(holeVerts, ast.transform, pU);
		}
		// Bounds start at 0, so the origin is always inside the UV box. Each UV is the vertex's
		// fraction across that box on x and y.
		float maxX = 0, minX = 0, maxY = 0, minY = 0;
		for (i = 0; i<outerVerts.Length;i++){
			//Search algo for max/min x,y
			maxX = Mathf.Max(outerVerts[i].x, maxX);
			minX = Mathf.Min(outerVerts[i].x, minX);
			maxY = Mathf.Max(outerVerts[i].y, maxY);
			minY = Mathf.Min(outerVerts[i].y, minY);
		}
		for (i = 0;i < ast.vertices.Length; i++){
			uvs[i] = new Vector2((ast.vertices[i].x - minX)/(maxX - minX), (ast.vertices[i].y - minY)/(maxY - minY));
			tangents[i] = tangent;
		}
		ast.mesh.vertices = ast.vertices;
		ast.mesh.uv = uvs;
		ast.mesh.tangents = tangents;

		//generating collider points
		/*Ordering of hole's colliderPts:
		 * ordering of region is from as x goes from most to least positive AND for colliderPts with the same x, y goes from most positive to negative.
		 */
		Vector2[] colliderPts = new Vector2[(containsScroll ? outerVerts.Length-1+5 : outerVerts.Length-1)];
		int j;
		if (containsScroll){
			// Collider order is rim 1..isHole, then the 5 hole vertices in place of the spanned
			// edge, then the rest of the rim. The offset i-4 lines slot isHole+5 up with rim
			// vertex isHole+1.
			for (i=0;i<isHole;i++){
				colliderPts[i] = new Vector2(ast.vertices[i+1].x, ast.vertices[i+1].y);
			}
			for (j=-5;i<isHole+5;i++, j++){
				colliderPts[i] = new Vector2(ast.vertices[ast.vertices.Length + j].x, ast.vertices[ast.vertices.Length + j].y);
			}
			for (;i<colliderPts.Length;i++){
				colliderPts[i] = new Vector2(ast.vertices[i-4].x, ast.vertices[i-4].y);
			}
		}
		else {
			// Without a hole the collider is just the rim. The centre vertex 0 is left out.
			for (j=1;j<outerVerts.Length;j++){
				colliderPts[j-1] = new Vector2(ast.vertices[j].x, ast.vertices[j].y);
			}
		}

		ast.GetComponent<PolygonCollider2D>().SetPath(0, colliderPts);


		//Create triangles
		/*Ordering of triangles
		 * will be the same for both containsScroll == true/false
		 * Top Triangles : group of triangles around the holes (where the ross product of the two of the vertices will have to be opposite the third. )
		 * Bottom Triangles: triangles within the asteroid on one side, three points will all be bounded by outerVerts.Length -1
		 */
		int[] triangles = new int[(containsScroll ? (outerVerts.Length-1)*9 + 15 : (outerVerts.Length-1)*9)];

		if (containsScroll){
			int k = 0;
			//Filling Micro-triangles of size 2 tris at a time
			for (i = outerVerts.Length; i<outerVerts.Length+isHole-1;i++){
				triangles[k] = i;
				triangles[k+4] = triangles[k+1] = i-(outerVerts.Length-1);
				triangles[k+3] = triangles[k+2] = i+1;
				triangles[k+5] = i-(outerVerts.Length-2);
				k+=6;
			}
			// The 24 indices below stitch the inner ring and the hole vertices
			// (Length-5..Length-1) around the hole side into 8 triangles. Their order sets
			// winding, so it must not be changed piecemeal.
			triangles[k] = 0; k++;
			triangles[k] = outerVerts.Length + isHole -1; k++;
			triangles[k] = ast.vertices.Length - 3; k++;
			triangles[k] = 0; k++;
			triangles[k] = ast.vertices.Length - 3; k++;
			triangles[k] = leftIndex ; k++; //hole's rightmost vertex
			triangles[k] = outerVerts.Length + isHole -1; k++;
			triangles[k] = ast.vertices.Length - 4; k++;
			triangles[k] = ast.vertices.Length - 3; k++;
			triangles[k] = ast.vertices.Length - 3; k++;
			triangles[k] = ast.vertices.Length - 2; k++;
			triangles[k] = leftIndex; k++;
			triangles[k] = outerVerts.Length + isHole - 1; k++;
			triangles[k] = isHole; k++;
			triangles[k] = ast.vertices.Length - 4; k++;
			triangles[k] = ast.vertices.Length - 2; k++;
			triangles[k] = rightIndex; k++; //k+3
			triangles[k] = leftIndex; k++;
			triangles[k] = isHole; k++;
			triangles[k] = ast.vertices.Length - 5; k++;
			triangles[k] = ast.vertices.Length - 4; k++;
			triangles[k] = ast.vertices.Length - 2; k++;
			triangles[k] = ast.vertices.Length - 1; k++;
			triangles[k] = rightIndex; k++;
			int lim, bottomTri = outerVerts.Length + isHole;
			// Quads for the sides after the hole. The last one wraps back to inner vertex Length
			// and rim vertex 1.
			for (lim = ast.vertices.Length - 5; bottomTri < lim; k+=6, bottomTri++){
				if (bottomTri == lim - 1){
					triangles[k] = bottomTri;
					triangles[k+4] = triangles[k+1] = (bottomTri-(outerVerts.Length-1));
					triangles[k+3] = triangles[k+2] = outerVerts.Length;
					triangles[k+5] = 1;
				}
				else {
					triangles[k] = bottomTri;
					triangles[k+4] = triangles[k+1] = (bottomTri-(outerVerts.Length-1));
					triangles[k+3] = triangles[k+2] = (bottomTri+1);
					triangles[k+5] = bottomTri - (outerVerts.Length-2);
				}
			}
			// The centre fan over the inner ring skips the side under the hole, which the
			// hand-placed triangles already cover.
			for (lim = ast.vertices.Length - 5, bottomTri = outerVerts.Length; bottomTri < lim; k +=3, bottomTri++){
				if (bottomTri != outerVerts.Length+isHole-1){
					if (bottomTri == lim - 1){
						triangles[k] = 0;
						triangles[k+1] = bottomTri;
						triangles[k+2] = outerVerts.Length;
					}
					else {
						triangles[k] = 0;
						triangles[k+1] = bottomTri;
						triangles[k+2] = bottomTri+1;
					}
				}
				else k -=3;
			}
		}
		else {
			int k = 0, bottomTri;
			// Same quad-and-fan layout as the hole case. The final quad and fan triangle close the
			// ring back to rim vertex 1 and inner vertex Length.
			for (bottomTri = outerVerts.Length; bottomTri < ast.vertices.Length; bottomTri++, k+=6){
				if (bottomTri  == ast.vertices.Length - 1){
					triangles[k] = bottomTri;
					triangles[k+4] = triangles[k+1] = (bottomTri-(outerVerts.Length-1));
					triangles[k+3] = triangles[k+2] = outerVerts.Length;
					triangles[k+5] = 1;
				}
				else {
					triangles[k] = bottomTri;
					triangles[k+4] = triangles[k+1] = (bottomTri-(outerVerts.Length-1));
					triangles[k+3] = triangles[k+2] = (bottomTri+1);
					triangles[k+5] = bottomTri - (outerVerts.Length-2);
				}
			}
			//bottom region (indexes 0,outerVerts.Length-1)
			for (bottomTri = outerVerts.Length; bottomTri < ast.vertices.Length; k +=3, bottomTri++){
				if (bottomTri == ast.vertices.Length - 1){
					triangles[k] = 0;
					triangles[k+1] = bottomTri;
					triangles[k+2] = outerVerts.Length;
				}
				else {
					triangles[k] = 0;
					triangles[k+1] = bottomTri;
					triangles[k+2] = bottomTri+1;
				}
			}
		}

		ast.mesh.triangles = triangles;
		// Normals come from the triangle winding. No per-vertex normal is set by hand.
		ast.mesh.RecalculateNormals();
		ast.normals = ast.mesh.normals;
		ast.mesh.RecalculateTangents();

		//scale circle
		Vector4 CoMAndMass = CalculateCoMAndSeaLevel(outerVerts);
		ast.CoM = new Vector2(CoMAndMass.x,CoMAndMass.y);
		ast.seaLevel = CoMAndMass.z;
		Transform well = ast.GetComponentInChildren<GravityWell>().transform;
		well.localPosition = new Vector3(ast.CoM.x, ast.CoM.y, astZVec.x);
		// The scale is a diameter: seaLevel 2 with gravSizeCoeff 2.5 gives scale 10, so the radius
		// is 5.
		well.localScale = Vector3.one * (ast.seaLevel * gravSizeCoeff * 2);
		GravityWell gW = well.GetComponent<GravityWell>();
		gW.radius = well.localScale.x / 2;
		gW.seaLevel = ast.seaLevel;
		gW.mass = CoMAndMass.w;
	}

	/// <summary>
	/// Sums the fan of triangles from the origin to each pair of consecutive rim vertices. verts[0]
	/// is not used, and the centre is taken as (0,0).
	/// </summary>
	private Vector4 CalculateCoMAndSeaLevel(Vector2[] verts){
		Vector2 CoM = new Vector2(0, 0);
		float mass = 0;
		for (int i = 1; i < verts.Length; i ++){
			float currTriMass;
			Vector2 currTriCoM;
			if (i == verts.Length - 1){
				// The cross product of two Vector2s promoted to z=0 has a magnitude of twice the
				// triangle area, and it is always positive. A rim that doubles back adds area
				// rather than cancelling it.
				currTriMass = (Vector3.Cross(verts[i], verts[1]).magnitude) / 2;
				// The triangle centroid is (origin + a + b)/3. The origin term is zero.
				currTriCoM = new Vector2((verts[i].x + verts[1].x)/3.0f, (verts[i].y + verts[1].y) / 3.0f);
			}
			else {
				currTriMass = (Vector3.Cross(verts[i], verts[i+1]).magnitude) / 2;
				currTriCoM = new Vector2((verts[i].x + verts[i+1].x)/3.0f, (verts[i].y + verts[i+1].y) / 3.0f);
			}
			CoM = CoM + currTriCoM * currTriMass;
			mass = mass + currTriMass;
		}
		// The sea level is sqrt(area/π): an area of π gives 1.
		return new Vector4(CoM.x/mass, CoM.y/mass, Mathf.Sqrt(mass / Mathf.PI), mass);
	}

	/// <summary>
	/// Returns 5 points. [0] and [4] lie on the rim chord at ±holeRadius from its midpoint. [1] and
	/// [3] lie two thirds of holeDepth inward. [2] lies at full depth below the midpoint.
	/// </summary>
	private Vector3[] CalculateHoleVertices(Vector2 outerVertLeft, Vector2 outerVertRight){
		/* Central algo: we want to scale a curve such that it touches both solid points, should have a depth of holeDepth, and should be oriented
		 * towards the center of the asteroid.
		 * 
		 * Generalized algo:
		 * 		1.) Try to scale the inner edge of the curve such that it touches both solid points
		 * 		2.) Continue distance adjustment of y values in unit direction towards depth until we reach holeDepth
		 * 		4.) Use ellipse paramater equations to create edge.
		 * Cosntraints and singularities:
		 * 		1. Both solid points must be on the outside of the curve. We can decrease the depth of the hole to resolve to beneath the two solid points.
		 */
		Vector2 centerOfAsteroid = Vector2.zero;
		Vector2 l = outerVertLeft;
		Vector2 r = outerVertRight;
		Vector2 m = (l + r)/2.0f;

		Vector2 innerNormal = (r - l).normalized; 
		// This turns the chord direction 90° clockwise. It points into the asteroid only when the
		// rim runs counter-clockwise.
		Vector2 depthDir = new Vector2(innerNormal.y, -innerNormal.x);

		//these are not normal, since the inner portion of the hole is a tangent-esque function where the y value is constant.
		Vector2 leftRadDir = (centerOfAsteroid - l).normalized;
		Vector2 rightRadDir = (centerOfAsteroid - r).normalized;

		// b is the distance from the origin to the chord midpoint. It is used below to normalise
		// the depth projection.
		float b = m.magnitude;

		//scaling
		Vector3[] holeVerts = new Vector3[5];

		/*
		 * Ellipse is currently defined as 4 points that describe a unit vector in the direction of the inner normal, and a vector is the direction of the outer edge scaled by an
		 * amount equal to holeDepth.
		 */

		//verts on solid point
		Vector2 solidVert = m - holeRadius*innerNormal;
		holeVerts[0] = new Vector3(solidVert.x, solidVert.y, astZVec.z); //no change in z
		// solidVert is overwritten with the right end here. The left end is recomputed before
		// holeVerts[1].
		solidVert = m + holeRadius*innerNormal;
		holeVerts[4] = new Vector3(solidVert.x, solidVert.y, astZVec.z); //no change in z

		//All these verts are placed on the ellipse, but moved radius over to the right/down, left/up. So we can just use simple ellipse algebra/calculus to estimate 
		//change in z. We choose one value of t s.t. it can be directly mapped onto the ellipse's direction in terms of x,y,z. z is the aspect we'll be manipulating
		//since x and y will take care of themselves.

		//Overall formula: z = holeDepth * Mathf.Cos(t)
		//for a given T, the formula is: holeDepth * Mathf.Cos(T) * Mathf.Cos(Angle(C - Point))
		//If T = 0, then z is negative astZVec.x - astZVec.z 
		//If T = 90 or 270, then z = 0
		//If T = 180, then z is positive astZVec.z - astZVec.x

		/* We can also use this idea of scaling Cos so the 0 to 2pi value ranges 0 to 1. We did this below. Note that T = 180 or PI in computings is different from T = 180 
		 * or Pi in terms of Cos. Therefore, after lerping, we have to do some range mapping from one normal to be -1 to 1 and another to be positive 1 to negative 0. 
		 * In this case, we use the (newRange.y - newRange.x)/2 formula. We have to then switch the sign. 
		 * 
		 * Note that we're not using the sin method because we don't need the translate up by 1 unit. Since we want the curve to be on the inside of the model.
		 * We could have used the sin method, and shifted the sin curve upward by 1 unit. However, that means our ellipse has to be scaled more in z to make it
		 * seem like the curve has a more true ellipse-like shape.
		 */
		Vector2 v1 = solidVert + holeDepth * .6666667f * depthDir; //point 1
		// Magnitude times cos(angle) is the projection of v1 onto m. Dividing by b and scaling by
		// .6 gives 0.6 for a point projecting exactly onto m. Lerp clamps the result to 0..1
		// between astZVec.x and astZVec.z.
		float angle = v1.magnitude * Mathf.Cos(Vector2.Angle(v1, m) * Mathf.PI / 180) * .6f/ (b); //angle Cos and magnitude scaling + partial calc of range scaling
		holeVerts[3] = new Vector3(v1.x, v1.y, Mathf.Lerp(astZVec.x, astZVec.z, angle));
		Vector2 v2 = m + holeDepth * depthDir;
		angle = v2.magnitude * Mathf.Cos(Vector2.Angle(v2, m) * Mathf.PI / 180) * .6f/ (b); //angle Cos and magnitude scaling + partial calc of range scaling
		holeVerts[2] = new Vector3(v2.x, v2.y, Mathf.Lerp(astZVec.x, astZVec.z, angle));

		//Left points
		solidVert = m - holeRadius*innerNormal;
		// This recomputes the left end, because solidVert still holds the right end from above.
		v1 = solidVert + holeDepth * .6666667f * depthDir;
		angle = v1.magnitude * Mathf.Cos(Vector2.Angle(v1, m) * Mathf.PI / 180) * .6f/ (b); //angle Cos and magnitude scaling + partial calc of range scaling
		holeVerts[1] = new Vector3(v1.x, v1.y, Mathf.Lerp(astZVec.x, astZVec.z, angle));
		return holeVerts;
	}

    /// <summary>
    /// Instantiates an objective on a given asteroid. Alters the position of a spawnPoint on that asteroid
    /// </summary>
    /// <param name="holeVerts">Holeverts.</param>
    /// <param name="ast">Ast.</param>
    private void CreateObjective(Vector3[] holeVerts, Transform ast, PushUpSegment pU){
		/*
		 * Algo:
		 * 1.) Create holeVert points with a slight inward adjustment (offset by 100?) along transverse axis
		 * 2.) Set objective's collider points to these adjusted hole verts.
		 * 3.) Set spawnPoint's position to the middle of holeVerts[0] and holeVerts[4].
		 */
		Vector2 normal = holeVerts[1] - holeVerts[0] ;normal.Normalize();
		Vector2[] objPts = new Vector2[holeVerts.Length];

		for (int i = 0; i < holeVerts.Length; i++){
			objPts[i] = new Vector2(holeVerts[i].x, holeVerts[i].y) + normal*holeDepth*.10f;
		}
		// The search includes inactive children because pooled children may have been left
		// disabled.
		GameObject objective = ast.GetComponentInChildren<Objective>(true).gameObject;
		objective.SetActive(true);
		objective.transform.localPosition = Vector3.zero;
		objective.GetComponent<PolygonCollider2D>().SetPath(0, objPts);
        objective.GetComponent<Objective>().pU = pU;

		//set spawnPoint position
		Vector3 spawnPos = ast.position + (holeVerts[0] + holeVerts[4])/2.0f + holeVerts[2].normalized*.5f*.20f;
		spawnPos.z = 0;
		Transform spawnPoint = objective.transform.Find("SpawnPoint");
		spawnPoint.position = spawnPos;

		CreateHoleMarker(objPts, objective.transform);
		CreateScrollCatcher(holeVerts, objective.transform);
	}

	private void CreateHoleMarker(Vector2[] holeVerts2D, Transform parent){
		// This direction runs from objPts[1] back out through objPts[0], away from the hole. The
		// marker sits 2*holeDepth past the bottom point.
		Vector2 dir = (holeVerts2D[0] - holeVerts2D[1]); dir.Normalize();
		Vector2 midPt = holeVerts2D[2];
		Vector2 markerPos = midPt + dir*holeDepth*2;
		Vector3 globalMarkerPos = new Vector3(markerPos.x,markerPos.y, 0);
		GameObject markerObj = parent.GetComponentInChildren<ObjectiveMarker>(true).gameObject;
		markerObj.SetActive(true);
		markerObj.transform.localPosition = globalMarkerPos;
		//rotatiion
		float rot = Vector2.Angle(new Vector3(0, 1), dir);
		if (Vector3.Cross(new Vector2(0,1), dir).z < 0){
			rot = 360 - rot;
		}
		markerObj.transform.rotation = Quaternion.Euler(0f,0f,rot);
        //number label

        if (lM.justLoaded) markerObj.GetComponent<ObjectiveMarker>().SetLevelNumber(lM.currLevel);
        else markerObj.GetComponent<ObjectiveMarker>().SetLevelNumber(lM.currLevel + 1);
	}

	private void CreateScrollCatcher(Vector3[] holeVerts, Transform parent){
		Transform scrollCatcher = parent.Find("ScrollCatcher");
		// The catcher sits at the middle of the hole mouth, in the objective's local space.
		scrollCatcher.localPosition = (holeVerts[0] + holeVerts[4])/2.0f;
	}

	private PushUpSegment CreatePushUp(Vector3[] holeVerts, Transform ast){
		GameObject pushUpObj = ast.GetComponentInChildren<PushUpSegment>(true).gameObject;
		pushUpObj.transform.localPosition = Vector3.zero;
		pushUpObj.SetActive(true);
		Destroy(pushUpObj.GetComponent<MeshFilter>().mesh);
		Mesh mesh = new Mesh();
		mesh.Clear();
		pushUpObj.GetComponent<MeshFilter>().mesh = mesh;
		mesh.name = "PushUpSegment";
		Vector3[] puVerts = new Vector3[5];
		Vector2[] uvs = new Vector2[puVerts.Length];
		Vector4[] tangents = new Vector4[puVerts.Length];
		Vector4 tangent = new Vector4(1f, 0f, 0f, -1f);
		//calculate normal vector to the line between holeverts[4] and [0]
		Vector2 diff = holeVerts[4] - holeVerts[0], normal = new Vector2(-diff.normalized.y, diff.normalized.x);

		Vector3 newDiff = new Vector3(normal.x, normal.y, 0)*holeDepth;
		pushUpObj.GetComponent<PushUpSegment>().pushVector = newDiff;

		for (int i = 0; i < puVerts.Length; i++){
			puVerts[i] = holeVerts[i] - newDiff;
		}
		// As in the asteroid mesh, the bounds include the origin, so the UVs are fractions of a
		// box that always contains (0,0).
		float maxX = 0, minX = 0, maxY = 0, minY = 0;
		for (int i = 0; i < puVerts.Length; i++){
			//Search algo for max/min x,y
			maxX = Mathf.Max(puVerts[i].x, maxX);
			minX = Mathf.Min(puVerts[i].x, minX);
			maxY = Mathf.Max(puVerts[i].y, maxY);
			minY = Mathf.Min(puVerts[i].y, minY);
		}
		for (int i = 0;i < puVerts.Length; i++){
			uvs[i] = new Vector2((puVerts[i].x - minX)/(maxX - minX), (puVerts[i].y - minY)/(maxY - minY));
			tangents[i] = tangent;
		}
		mesh.vertices = puVerts;
		mesh.uv = uvs;
		mesh.tangents = tangents;

		Vector2[] colliderPts = new Vector2[puVerts.Length];
		for (int i = 0; i < colliderPts.Length; i++){
			colliderPts[i] = new Vector2(puVerts[i].x, puVerts[i].y);
		}
		pushUpObj.GetComponent<PolygonCollider2D>().SetPath(0, colliderPts);

		// A fan of three triangles over the 5 shifted hole points, following their left-to-right
		// order.
		int[] triangles = new int[]{2,1,3,3,1,0,3,0,4};
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateTangents();
		return pushUpObj.GetComponent<PushUpSegment>();
	}
}
