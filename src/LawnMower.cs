/*
 * Mows grass on the active terrain by moving density from detail layer 0, the long grass, to layer
 * 1, the short grass. Start copies both layers and sums the long-grass density into longGrassLeft.
 * Each frame, every child of this object and of sisterBlades is mapped to a detail cell, and the
 * changed layers are written back once. LevelTwo.AllGrassCut is then called on every frame where
 * nothing is left.
 */
using UnityEngine;

public class LawnMower : MonoBehaviour {
	
	private int[,] longGrassDetailArray; 
	private int[,] shortGrassDetailArray;
	private Vector2 terrainPos = new Vector2 ( -250f, -250f );
	private Vector2 terrainSize = new Vector2( 500f, 500f );
	public int detailWidth;
	public int detailHeight;
	private TerrainData data;
	public Transform sisterBlades;
	public int longGrassLeft;
	public GUIText doneText;
	public float winDelay = 4.2f;
	public LevelTwo levelTwo;
	
	
	void Start ()
	{
		data = Terrain.activeTerrain.terrainData;
		detailWidth = data.detailWidth;
		detailHeight = data.detailHeight;
		longGrassDetailArray = data.GetDetailLayer( 0, 0, data.detailWidth, data.detailHeight, 0 );
		shortGrassDetailArray = data.GetDetailLayer( 0, 0, data.detailWidth, data.detailHeight, 1 );
		for( int y = 0; y < data.detailHeight; y++ )
		{
			for( int x = 0; x < data.detailWidth; x++ )
			{
				longGrassLeft += longGrassDetailArray[ x, y ];
			}
		}
		doneText.enabled = false;
		levelTwo = FindObjectOfType( typeof( LevelTwo ) ) as LevelTwo;
	}	
	
	bool CutGrassAtTransform( Transform trans )
	{
		// The terrain is taken to span -250..250 on x and z, and InverseLerp clamps: with
		// detailWidth 512, a blade at x = 0 maps to cell 256, while one at x = 250 or beyond maps
		// to 512 and is rejected below.
		float xPos = Mathf.InverseLerp (terrainPos.x, terrainPos.x + terrainSize.x, trans.position.x);
		int xCoord = Mathf.FloorToInt(Mathf.Lerp (0, detailWidth, xPos));
		float zPos = Mathf.InverseLerp (terrainPos.y, terrainPos.y + terrainSize.y, trans.position.z);
		int zCoord = Mathf.FloorToInt(zPos * detailHeight); 
		
		if ( zCoord < 0 || xCoord < 0 || zCoord >= detailHeight || xCoord >= detailWidth) {
			return false;
		}
		
		if( longGrassDetailArray[ zCoord, xCoord ] > 0 ) {
			shortGrassDetailArray[ zCoord, xCoord ] += longGrassDetailArray[ zCoord, xCoord ];
			// longGrassLeft counts density, not cells.
			longGrassLeft -= longGrassDetailArray[ zCoord, xCoord ];
			longGrassDetailArray[ zCoord, xCoord ] = 0;
			return true;
		}
		return false;
	}
	
	void Update () {
		bool needsUpdate = false;
		foreach( Transform trans in transform ) {
			// |= does not short-circuit, so every blade still cuts after one has returned true.
			needsUpdate |= CutGrassAtTransform( trans );
		}
		
		foreach( Transform trans in sisterBlades ) {
			needsUpdate |= CutGrassAtTransform( trans );
		}
		
		if( needsUpdate ) {
			data.SetDetailLayer( 0, 0, 0, longGrassDetailArray );
			data.SetDetailLayer( 0, 0, 1, shortGrassDetailArray );
		}
		
		if( longGrassLeft <= 0 ) {
			levelTwo.AllGrassCut();
		}
	}
	
	public void CutAllGrassCheat() {
		for( int y = 0; y < data.detailHeight; y++ )
		{
			for( int x = 0; x < data.detailWidth; x++ )
			{
				shortGrassDetailArray[ x, y ] += longGrassDetailArray[ x, y ];
				longGrassDetailArray[ x, y ] = 0;
			}
		}
		data.SetDetailLayer( 0, 0, 0, longGrassDetailArray );
		data.SetDetailLayer( 0, 0, 1, shortGrassDetailArray );
		longGrassLeft = 0;
	}
}
