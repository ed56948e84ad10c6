/*
 * Downloads a tab-separated outfit table when the component starts and fills a static dictionary
 * keyed by outfit id, which the static getter reads. The dictionary is created only after a
 * one-frame wait, so lookups must not run before loading begins; a failed or empty download leaves
 * it empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OutfitManager : MonoBehaviour 
{
	static private Dictionary<int, OutfitData> m_dOutfitDatas = null;

	private IEnumerator Start()
	{
		yield return StartCoroutine( loadOutfitData() );
	}

	static public OutfitData getOutfitData( int iID )
	{
		// An unknown id gives null rather than throwing.
		if( m_dOutfitDatas.ContainsKey( iID ) )
			return m_dOutfitDatas[ iID ];

		return null;
	}

	private IEnumerator loadOutfitData( )
	{
		yield return true;
		m_dOutfitDatas = new Dictionary<int, OutfitData>();

		string szWWWPath = WWWManager.getWWWLoadingPath( eResourceType.ITEM, "outfitData", eAssetType.TEXT );
		WWW www = new WWW( szWWWPath );
		Debug.Log( "[ShopManager] loading shopData path = " + szWWWPath );
		if( www == null )
		{
			Debug.LogWarning( "[ShopManager] null www" );
			yield break;
		}

		// Polls once per frame until the download finishes.
		while( www.isDone == false )
		{
			yield return false;
		}

		// check www of load
		if (www.error != null)
		{
			Debug.LogWarning("[ShopManager] loading outfitData error = " + www.error);
			www.Dispose();
			yield break;
		}
		
		// get text
		string szContext = www.text;
		www.Dispose();
		if( szContext == null || szContext.Length == 0 )
		{
			Debug.Log( "[ShopManager] loaded outfitData text empty " + szContext );
			yield break;
		}

		// Splitting on '\n' alone leaves any '\r' at the end of the last field.
		string[] szLines = szContext.Split( '\n' );
		foreach( string szLine in szLines )
		{
			string[] szSplit = szLine.Split( '\t' );
			// A row needs at least 11 columns; shorter ones, such as a trailing blank line, are
			// logged and skipped.
			if( szSplit != null && szSplit.Length > 10 )
			{
				int iIDTmp = 0;
				if( int.TryParse( szSplit[ 0 ], out iIDTmp ) == false )
				{
					Debug.LogWarning( "[ShopManager] get error outfit id " + szSplit[ 0 ] );
					continue;
				}

				// Only the exact text "1" marks an outfit available.
				bool bIsAviliableTmp = ( szSplit[ 1 ] == "1" );

				int iGenderTmp = 0;
				// An unparsable number leaves 0, since TryParse writes 0 on failure.
				int.TryParse( szSplit[ 3 ], out iGenderTmp );

				ushort usM_hairTmp = 0;
				ushort.TryParse( szSplit[ 4 ], out usM_hairTmp );

				ushort usM_ubodyTmp = 0;
				ushort.TryParse( szSplit[ 5 ], out usM_ubodyTmp );

				ushort usM_lbodyTmp = 0;
				ushort.TryParse( szSplit[ 6 ], out usM_lbodyTmp );

				ushort usA_headTmp = 0;
				ushort.TryParse( szSplit[ 7 ], out usA_headTmp );

				ushort usA_backTmp = 0;
				ushort.TryParse( szSplit[ 8 ], out usA_backTmp );

				ushort usA_handTmp = 0;
				ushort.TryParse( szSplit[ 9 ], out usA_handTmp );

				// Add throws on a repeated id, which stops the coroutine with only the earlier
				// rows stored.
				m_dOutfitDatas.Add( iIDTmp, new OutfitData( iIDTmp, bIsAviliableTmp, szSplit[ 2 ], (eOutfitGender)iGenderTmp, usM_hairTmp, usM_ubodyTmp, usM_lbodyTmp, usA_headTmp, usA_backTmp, usA_handTmp, szSplit[ 10 ] ) );
			}
			else
			{
				Debug.LogWarning( "[ShopManager] split length error " + szLine );
			}
		}
	}
}
