/*
 * Loads a table of motorcycle definitions from a text asset under a Resources folder and turns it
 * into a MotoInfo array. The asset text goes through DataParser.getTableData, is split into rows
 * on newlines, and each row goes to makeMotoInfoItem, which splits it on tabs and maps exactly 32
 * columns onto MotoInfo fields. Rows with any other column count are dropped. The result is null
 * when the path is null, the asset is missing, or the table data is null; otherwise it is an array
 * that may be empty.
 */
using UnityEngine;

[System.Serializable]
public class MotoInfoLoader
{
	/// <summary>
	/// resource폴더에서 파일 정보를 읽어들여 MotoInfo배열을 리턴함.
	/// </summary>
	public static MotoInfo[] loadExpDataFromResource( string path )
	{
		// A null path yields null, not an empty array, so callers must handle both.
		if( null == path )
			return null;

		// Resources.Load returns null when no TextAsset exists at this path, which falls through
		// to the final null return.
		TextAsset textFile = (TextAsset)Resources.Load( path, typeof(TextAsset) );
		if( null != textFile )
		{
			string dataTxt = DataParser.getTableData( textFile.text );
			if( null != dataTxt )
			{
				// Rows are split on '\n' only, so a carriage return, if the file has one, stays at
				// the end of the row's last column.
				string[] sData = dataTxt.Split( '\n' );
				// Starting from an empty array means a table with no valid rows returns a
				// zero-length array rather than null.
				MotoInfo[] infoList = new MotoInfo[0];
				for( int i = 0; i < sData.Length; ++i )
				{
					MotoInfo info = makeMotoInfoItem( sData[i] );
					if( info != null )
					{
						var tempInfo = new MotoInfo[1] { info };
						// Each valid row concatenates into a new array, so three valid rows
						// produce arrays of length 1, 2 and then 3.
						infoList = (MotoInfo[]) Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(MotoInfo), infoList, tempInfo );
					}
				}
				return infoList;
			}
		}
		return null;
	}

	/// <summary>
	/// 데이터를 분할후,구조체에 값을 넣어 리턴함.
	/// </summary>
	static MotoInfo makeMotoInfoItem( string data ){
		// A null row returns null, which the loading loop skips.
		if( data == null )
			return null;

		string[] sData = data.Split( '\t' );	//문장 자르기;
		// Only rows with exactly 32 tab-separated columns are accepted; a blank line splits into
		// one column and is rejected here.
		if( sData.Length != 32){		//사이즈 체크;
			return null;
		}else{
			MotoInfo info = new MotoInfo();

			int enumVal = 0;
			// String.Split never yields null entries, so every one of the 32 columns is assigned.
			if( sData[0] != null )		info.motoID = DataParser.ToInt32( sData[0] );
			if( sData[1] != null )		info.motoNameKOR = sData[1];
			if( sData[2] != null )		info.motoNameENG = sData[2];
			if( sData[3] != null )		info.motoImagePath = sData[3];
			if( sData[4] != null )		info.motoIconPath = sData[4];
			if( sData[5] != null )		info.motoObjectPath = sData[5];
			if( sData[6] != null )		info.motoInfoKOR = sData[6];
			if( sData[7] != null )		info.motoInfoENG = sData[7];
			
			
			if( sData[8] != null){
				// The column number is cast straight to the enum, so it must match the enum's
				// underlying value; for example, if MotoType declares 4 values, 0 to 3 are cast
				// and 4 or more become NONE.
				enumVal = DataParser.ToInt32( sData[8] );
				if( enumVal >= System.Enum.GetValues( typeof( MotoType ) ).Length )
					info.motoType = MotoType.NONE;
				else
					info.motoType = (MotoType) enumVal;
			}
			if( sData[9] != null){
				enumVal = DataParser.ToInt32( sData[9] );
				if( enumVal >= System.Enum.GetValues( typeof( MotoBuyType ) ).Length )
					info.motoBuyType = MotoBuyType.NONE;
				else
					info.motoBuyType = (MotoBuyType) enumVal;
			}
			if( sData[10] != null )		info.motoTypeValue1 = DataParser.ToInt32( sData[10] );
			if( sData[11] != null )		info.motoTypeValue2 = DataParser.ToInt32( sData[11] );
			if( sData[12] != null )		info.goldBuyPrice = DataParser.ToInt32( sData[12] );
			if( sData[13] != null )		info.goldSellPrice = DataParser.ToInt32( sData[13] );
			if( sData[14] != null )		info.starBuyPrice = DataParser.ToInt32( sData[14] );
			if( sData[15] != null )		info.starSellPrice = DataParser.ToInt32( sData[15] );
			/***************************
			 * 캐릭터 AI
			 ***************************/
			if( sData[16] != null )		info.speedForward = (float) DataParser.ToDouble( sData[16] );
			// Decimal columns are parsed as double and narrowed to float.
			if( sData[17] != null )		info.speedForwardMax = (float) DataParser.ToDouble( sData[17] );
			if( sData[18] != null )		info.jumpPower = (float) DataParser.ToDouble( sData[18] );
			if( sData[19] != null )		info.jumpPowerHeight = (float) DataParser.ToDouble( sData[19] );
			if( sData[20] != null )		info.speedSide = (float) DataParser.ToDouble( sData[20] );
			if( sData[21] != null )		info.dangerKeepupTime = (float) DataParser.ToDouble( sData[21] );
			
			/***************************
			 * 캐릭터 스킬
			 ***************************/
			if( sData[22] != null){
				// Both skill slots use the same range check against MotoSkillType, falling back to
				// NONE.
				enumVal = DataParser.ToInt32( sData[22] );
				if( enumVal >= System.Enum.GetValues( typeof( MotoSkillType ) ).Length )
					info.motoSkillType1 = MotoSkillType.NONE;
				else
					info.motoSkillType1 = (MotoSkillType) enumVal;
			}
			if( sData[23] != null )		info.motoSkillTypeValue1 = DataParser.ToInt32( sData[23] );
			if( sData[24] != null )		info.motoSkillName1 = sData[24];
			if( sData[25] != null){
				enumVal = DataParser.ToInt32( sData[25] );
				if( enumVal >= System.Enum.GetValues( typeof( MotoSkillType ) ).Length )
					info.motoSkillType2 = MotoSkillType.NONE;
				else
					info.motoSkillType2 = (MotoSkillType) enumVal;
			}
			if( sData[26] != null )		info.motoSkillTypeValue2 = DataParser.ToInt32( sData[26] );
			if( sData[27] != null )		info.motoSkillName2 = sData[27];

			/***************************
			 * 캐릭터 뷰 타입
			 ***************************/
			if( sData[28] != null){
				enumVal = DataParser.ToInt32( sData[28] );
				// An out-of-range view type falls back to CharViewType.VIEW rather than a NONE
				// value.
				if( enumVal >= System.Enum.GetValues( typeof( CharViewType ) ).Length )
					info.viewType = CharViewType.VIEW;
				else
					info.viewType = (CharViewType) enumVal;
			}
			if( sData[29] != null){
				enumVal = DataParser.ToInt32( sData[29] );
				if( enumVal >= System.Enum.GetValues( typeof( CharViewTypeValue ) ).Length )
					info.viewTypeValue1 = CharViewTypeValue.NONE;
				else
					info.viewTypeValue1 = (CharViewTypeValue) enumVal;
			}
			if( sData[30] != null )		info.viewTypeValue2 = DataParser.ToInt32( sData[30] );

			/***************************
			 * 랜덤 선택 여부
			 ***************************/
			if( sData[31] != null )
			{
				// Any non-zero value enables random selection; "1" or "2" gives true, and "0"
				// gives false.
				if( DataParser.ToInt32( sData[31] ) != 0 )
					info.canRandomSelect = true;
				else
					info.canRandomSelect = false;
			}

			return info;
		}
	}

}
