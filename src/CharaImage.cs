/*
 * Shows a character pose image chosen by name. Pose looks the name up in a fixed table and sets
 * both the enum pose and the inherited IconNo from it. Start converts the serialized enum back to
 * its name and passes it through Pose, so the cached name is filled in at startup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class CharaImage : uImageIcon
{
	[SerializeField]
	private E_CHARA_IMAGE pose_;
	private string pose_str_;

	private Material material_;
	
	
	public enum E_CHARA_IMAGE
	{
		front_normal,
		front_anger,
		front_shy,
		front_smile,
		front_cry,
		front_ge,
		side_normal,
		side_anger,
		side_smile,
		side_cry,
		side_ge,
	}
	/// <summary>
	/// Each key is the name of its enum member and each value is that member's int, so the icon
	/// index follows enum order.
	/// </summary>
	private static readonly Dictionary<string, int> string_to_chara = new Dictionary<string, int>
	{
		{ "front_normal",	(int)E_CHARA_IMAGE.front_normal },
		{ "front_anger",	(int)E_CHARA_IMAGE.front_anger },
		{ "front_shy",		(int)E_CHARA_IMAGE.front_shy },
		{ "front_smile",	(int)E_CHARA_IMAGE.front_smile },
		{ "front_cry",		(int)E_CHARA_IMAGE.front_cry },
		{ "front_ge",		(int)E_CHARA_IMAGE.front_ge },
		{ "side_normal",	(int)E_CHARA_IMAGE.side_normal },
		{ "side_anger",		(int)E_CHARA_IMAGE.side_anger },
		{ "side_smile",		(int)E_CHARA_IMAGE.side_smile },
		{ "side_cry",		(int)E_CHARA_IMAGE.side_cry },
		{ "side_ge",		(int)E_CHARA_IMAGE.side_ge },
	};

	public CharaImage() {}
	
	/////////////////////////////////////
	// プロパティ
	/////////////////////////////////////
	public string Pose{ get{ return pose_str_; }
		set{
			// An unknown name only logs an error and leaves the pose, the icon and the cached name
			// unchanged.
			if ( string_to_chara.ContainsKey( value ) )
			{
				int no = string_to_chara[ value ];
				pose_ = (E_CHARA_IMAGE)no;
				IconNo = (uint)pose_;
				pose_str_ = value;
			}
			else
			{
				Debug.LogError( "None : " + value );
			}
		}
	}
	public E_CHARA_IMAGE PoseNo { get{ return pose_; } }
	public Image Image{ get{ return base.Image; } }
	
	public float CutOff{ set{
			if ( null == material_ ) material_ = Image.material;
			material_.SetFloat( "_Cutoff", value );
		}
	}

	private string SearchValueToKey( int val )
	{
		// First throws if no entry holds this value.
		return string_to_chara.First( x => x.Value == val ).Key;
	}

	private void Start()
	{
		Pose = SearchValueToKey( (int)pose_ );
	}
}
