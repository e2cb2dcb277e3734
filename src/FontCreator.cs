using System.Collections.Generic;
using Godot;

namespace Welnevio;
#if TOOLS
[Tool][GlobalClass]
public partial class FontCreator:Node3D
{
    [Export]
    public string characterSet="ABCDEFGHIJKLMNOPQRSTUVWXYZabcedfghijklmnopqrstuvwxyz0123456789!?.-#+[]:,;_/";
    [Export]
    public Font font;
    [Export(PropertyHint.Dir)]
    public string exportPath;

    [Export]
    public FontDefinition fontDefinition;

    [Export]
    public Label3D label3D;
    [Export]
    public int elements=3;
    [Export]
    public float offset=0.1f;

    [Export]
    public Gradient fillGradient;

    [Export]
    public Gradient strokeGradient;
    [Export]
    public float height;

    [ExportToolButton("Create Glyphs")]
    public Callable createButton=> Callable.From( ()=> CreateGlyphs() );

    [Export]
    public Node3D[] glyphs;

    private void CreateGlyphs()
    {
        this.DestroyChildren(keepNode:false);
        this.glyphs=new Node3D[]{};
        List<Node3D> glyphs=new List<Node3D>();       
        for(int i=0;i<characterSet.Length;i++)
        {
            Node3D glyph=CreateGlyph( characterSet[i]+"" );
            glyphs.Add(glyph);
        }
        this.glyphs=glyphs.ToArray();
        ComputeWidths();
    }
   
    private async void ComputeWidths()
    {
        await this.RequestNextFrame();
        await this.RequestNextFrame();
        List<FontGlyph> glyphInfos=new List<FontGlyph>();
        for(int i=0;i<glyphs.Length;i++)
        {
            var bounds=glyphs[i].Get<Label3D>().GetAabb();
            var path=exportPath+"/scene "+glyphs[i].Name+".tscn";
            glyphs[i].SaveAs(path);
            var info=new FontGlyph();
            info.glyphMesh=new SceneReference();
            info.glyphMesh.scenePath=path;
            info.width=bounds.Size.X;
            info.kerningGroup=0;
            info.characters=characterSet[i]+"";

            var infoPath=exportPath+"/glyph "+glyphs[i].Name+".tres";
            info.SaveAs(infoPath);
            glyphInfos.Add(info);
        }
        fontDefinition.glyphs=glyphInfos.ToArray();
        await this.RequestNextFrame();
        await this.RequestNextFrame();
    }

    private Node3D CreateGlyph(string character)
    {
        string name="";
        for(int i=0;i<character.Length;i++)
        {
            if(i!=0)
            {
                name+=" ";
            }
            name+=Text.MapCharacterToName( character[i] );

        }
        var parent=this.CreateChild<Node3D>(name);
        for(int i=0;i<elements;i++)
        {
            Label3D duplicate=(Label3D)label3D.Duplicate();
            duplicate.Text=character;
            duplicate.SetParent(parent);
            duplicate.Name=name;
            duplicate.SetLocalZ(i*offset);
            duplicate.Modulate=fillGradient.Sample( i / ((float)(elements-1)) );
            duplicate.OutlineModulate=strokeGradient.Sample( i / ((float)(elements-1)) );
        }

        return parent;
    }
    
}
#endif
