/*
 * Parses comma-separated text into rows keyed by their first cell, each row mapping header names
 * to cell strings.
 */
using System.Collections.Generic;

/// <summary>
/// CSV テキストを 1 列目の値をキーにした辞書にする。1 行目は列名
/// </summary>
public class CsvToDictionary
{
	// 1 列目の値 -> ( 列名 -> セルの文字列 )
	protected Dictionary<string, object> CSVDictionary = new Dictionary<string, object>();

	protected void Init( string csvText )
	{
		CSVDictionary = new Dictionary<string, object>();
		string[] lines = csvText.Replace( "\r", "" ).Split( '\n' );
		string[] columns = lines[0].Split( ',' );
		for ( int i = 1; i < lines.Length; i++ ) {
			if ( lines[i].Length == 0 ) {
				continue;
			}
			string[] cells = lines[i].Split( ',' );
			Dictionary<string, object> row = new Dictionary<string, object>();
			for ( int c = 0; c < columns.Length; c++ ) {
				// Missing cells become ""; cells beyond the header count are dropped.
				row[columns[c]] = ( c < cells.Length ) ? cells[c] : "";
			}
			// A repeated first-cell value throws from Dictionary.Add.
			CSVDictionary.Add( cells[0], row );
		}
	}
}
