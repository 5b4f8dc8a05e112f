/*
 * Loads every TextAsset under the alpha_mask resource folder into a map from asset name to raw
 * bytes, and reads one such byte array as a bit grid whose first eight bytes hold width and
 * height. GetResource hands out bytes by name once Setup has filled the map, and Accessor.Setup
 * takes those bytes before IsHit is asked about a pixel.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlphaBitMaskResource
{
    const string g_alpha_bit_mask_path = "alpha_mask";
    Dictionary<string, byte[]> alpha_bit_list_ = new Dictionary<string, byte[]>();

    /// <summary>
    /// 指定したポーズのリソースを取得する
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public byte[] GetResource( string name )
    {
        // A missing name logs an error and yields null, so callers must check before passing the
        // result to Accessor.Setup.
        if ( alpha_bit_list_.ContainsKey( name ) )
        {
            return alpha_bit_list_[name];
        }
        else
        {
            Debug.LogError( "not found pose:" + name );
            return ( null );
        }
    }

    public void Setup()
    {
        object[] objs = Resources.LoadAll( g_alpha_bit_mask_path, typeof( TextAsset ) );
        foreach ( TextAsset rt in objs )
        {
            // Dictionary.Add throws on a repeated name, so a second Setup call or two assets
            // sharing one name raise an exception here.
            alpha_bit_list_.Add( rt.name, rt.bytes );
        }
    }

    public class Accessor
    {
        byte[] bin_data_;
        uint width_, height_;

        public Accessor()
        {
            bin_data_ = null;
            width_ = height_ = 0;
        }

        public bool IsHit( int x, int y )
        {
            bool bHit = false;
            if (x < width_ && y < height_)
            {
                // Bits run row by row after the eight header bytes, lowest bit first: with width
                // 16, point (10, 2) gives bit 42, byte 5 + 8 = 13, bit position 2, mask 4.
                int bit_index = x + y * (int)width_;
                int byte_index = (bit_index / 8) + 8;
                if (0 <= byte_index && byte_index < bin_data_.Length)
                {
                    int bit_pos = bit_index % 8;
                    bHit = ((bin_data_[byte_index] & (1 << bit_pos)) > 0) ? true : false;
                }
            }
            return( bHit );
        }

        public void Setup( byte[] bin_data )
        {
            bin_data_ = bin_data;
            // Width and height are read as UInt32 in the platform's byte order from offsets 0 and
            // 4, which is why IsHit skips the first eight bytes.
            width_ = System.BitConverter.ToUInt32( bin_data, 0 );
            height_ = System.BitConverter.ToUInt32( bin_data, 4 );
        }
    }
}
