using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool][GlobalClass]
public partial class FontDefinition:Resource
{

    [Export]
    public FontGlyph[] glyphs;

    [Export]
    public float defaultWidth=0.1f;
    
    [ExportGroup("Height")]
    [Export]
    public float baseToTop;
    [Export]
    public float baseToBottom;

    [ExportGroup("Kerning")]
    [Export]
    public float defaultKerning;
    [Export]
    public FontKerningPair[] kerningPairs;

    private HashSet<string> _emptyGlyphs=new HashSet<string>();
    private Dictionary<string,FontGlyph> _glyphMap
    =new Dictionary<string, FontGlyph>();
    private Dictionary<string,float> _kerning
    =new Dictionary<string, float>();


    [ExportToolButton("Clear Cache")]
    public Callable refreshButton=> Callable.From( ()=> ClearCache() );


    private void ClearCache()
    {
        _emptyGlyphs=new HashSet<string>();
        _glyphMap=new Dictionary<string, FontGlyph>();
        _kerning=new Dictionary<string, float>();
    }

    public float GetWidth(string characters)
    {
        float width=0f;

        for(int i=0;i<characters.Length;i++)
        {
            width+=GetCharacterWidth(characters[i]+"");
            if(i!=0)
            {
                var k=GetKerning(characters[i-1]+"",characters[i]+"");
                width+=k;
            }
        }
        return width;
    }

    public List<float> GetOffsets(string characters)
    {
        List<float> offsets=new List<float>();
        float lastOffset=0f;
        for(int i=0;i<characters.Length;i++)
        {
            if(i!=0)
            {
                lastOffset+=GetKerning(characters[i-1]+"",characters[i]+"");
            }
            offsets.Add(lastOffset);
            lastOffset+=GetCharacterWidth(characters[i]+"");
        }

        return offsets;
    }

    public float GetKerning(string characterBefore, string characterAfter)
    {
        var glyph0=GetFontGlyph(characterBefore);
        var glyph1=GetFontGlyph(characterAfter);
        return GetKerning( glyph0==null ? -1 : glyph0.kerningGroup,
                            glyph1==null ? -1 : glyph1.kerningGroup );
    }

    public float GetKerning(int before, int after)
    {
        var key=before+"|"+after;
        if(_kerning.ContainsKey(key))
        {
            return _kerning[key]; 
        }
        var pair=this.kerningPairs.Find( kp => kp.kerningGroupBefore==before && kp.kerningGroupAfter==after);
        
        _kerning[key]= pair==null ? defaultKerning : pair.kerningWidth;
        return _kerning[key];
    }

    public FontGlyph GetFontGlyph( string character )
    {
        if( _glyphMap.ContainsKey(character) ){ return _glyphMap[character]; }

        if( _emptyGlyphs.Contains( character ) ){ return null; }
        var glyph=this.glyphs.Find( (g) => g.characters==character );

        if(glyph==null)
        {
            _emptyGlyphs.Add( character );
            return null;
        }

        _glyphMap[character]=glyph;
        return glyph;
    }

    public float GetCharacterWidth( string character )
    {
        var glyph=GetFontGlyph( character );
        if( glyph != null ){ return glyph.width; }
        return defaultWidth;
    }
}
