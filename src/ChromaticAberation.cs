/*
 * Applies chromatic aberration as a fixed graph: the screen color is copied into a screen-sized
 * buffer, and the aberration pass runs on the copy's output and input. The nodes and their order
 * are set once in the constructor, and each frame ForAllViews refreshes the pass constants.
 */
using Godot;


namespace Welnevio;

[Tool]
[GlobalClass]
public abstract partial class ChromaticAberation:RDGraphCompositorEffect
{
    /// <summary>
    /// Filled each frame from the pass constants so the internal size can be read in the inspector.
    /// </summary>
    [Export]
    public int constantsInternalSize;

    [Export]
    public Vector2 rShift = new Vector2( -0.001f, 0f);

    [Export]
    public Vector2 gShift = new Vector2( 0f, 0f);

    [Export]
    public Vector2 bShift = new Vector2( 0.001f, 0f);

    [Export]
    public float intensity = 0.5f;
    
    [Export]
    public float shiftAll = 0.5f;

    [Export]
    public float unshiftCenter = 16.0f;


    private CEG_ScreenColorTexure screenColorTexture;
    private CEG_BufferTexture bufferTexture;
    private CEG_Copy copy;
    CEG_ChromaticAberation chromaticAberation;

    public ChromaticAberation()
    {
        Initialize();
    }
    
    private void Initialize()
     {
         screenColorTexture = new CEG_ScreenColorTexure( graph );
         bufferTexture = CEG_BufferTexture.ScreenSize( graph );
         copy = new CEG_Copy( graph ); 
         chromaticAberation = new CEG_ChromaticAberation( graph ); 

         graph.InitializeNodes();

         copy.SetTextureSlotInputs( screenColorTexture, bufferTexture );
	     chromaticAberation.SetTextureSlotInputs( copy.output, copy.input );

         graph.SetProcessOrder( screenColorTexture, bufferTexture, copy, chromaticAberation );
    }
   

    protected override void ForAllViews()
    {
        chromaticAberation.constants.Set( rShift, gShift, bShift, intensity, shiftAll, unshiftCenter );
        // Read after Set, so it reflects the values just written.
        constantsInternalSize = chromaticAberation.constants.internalSize;
    }
}
