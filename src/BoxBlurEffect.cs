/*
 * Builds a box blur compositor effect as a render graph that copies the screen color into a
 * screen-sized buffer and then runs one to four chained blur passes over it. The constructor
 * creates and wires every node once. Each frame, ForAllViews first rebuilds the process order only
 * when the iteration count changed, then pushes the same blur constants to all four passes.
 */
using Godot;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class BoxBlurEffect:RDGraphCompositorEffect
{
    [Export( PropertyHint.Range, "0,100")]
    public float noise;

    [Export( PropertyHint.Range, "0,1")]
    public float intensity = 1.0f;

    
    [Export( PropertyHint.Range, "1,100")]
    public int kernelOffset = 5;

    [Export( PropertyHint.Range, "1,30")]
    public int kernelRadius = 2;

    [Export( PropertyHint.Range, "1,4")]
    public int iterations = 1;
    /// <summary>
    /// Starts at -1 so the first SetOrderForIterations call always builds a process order.
    /// </summary>
    private int _lastIterations = -1;
    private CEG_ScreenColorTexure screenColorTexture;
    private CEG_BufferTexture bufferTexture;
    private CEG_Copy copy;
    private CEG_Copy copy2;

    private RD_BoxBlur boxBlur;
    private RD_BoxBlur boxBlur1;
    private RD_BoxBlur boxBlur2;
    private RD_BoxBlur boxBlur3;

    private List<RD_BoxBlur> _blurs;

    public BoxBlurEffect()
    {
        Initialize();
    }

    private void Initialize()
    {
        screenColorTexture = new CEG_ScreenColorTexure( graph );
        bufferTexture = CEG_BufferTexture.ScreenSize( graph );
        copy = new CEG_Copy( graph ); 
        copy2 = new CEG_Copy( graph ); 
        
        boxBlur = new RD_BoxBlur( graph ); 
        boxBlur1 = new RD_BoxBlur( graph ); 
        boxBlur2 = new RD_BoxBlur( graph ); 
        boxBlur3 = new RD_BoxBlur( graph ); 

        _blurs = new List<RD_BoxBlur>(){ boxBlur, boxBlur1, boxBlur2, boxBlur3 };
    
        graph.InitializeNodes();

        // Each blur takes the previous node's output and input slots, so the textures pass along
        // the chain of four passes.
        copy.SetTextureSlotInputs( screenColorTexture, bufferTexture );
	    boxBlur.SetTextureSlotInputs( copy.output, copy.input );
	    boxBlur1.SetTextureSlotInputs( boxBlur.output, boxBlur.input );
	    boxBlur2.SetTextureSlotInputs( boxBlur1.output, boxBlur1.input );
	    boxBlur3.SetTextureSlotInputs( boxBlur2.output, boxBlur2.input ); 
    }

    protected override void ForAllViews()
    {
        SetOrderForIterations();

        // Constants are set on all four passes, including those left out of the current process
        // order.
        _blurs.ForEach( (blur)=>
        {
            blur.constants.Set( intensity, noise, (float)kernelOffset, (float)kernelRadius);
        } );
    }

    private void SetOrderForIterations()
    {
        // Clamped to 1..4 here, so an out-of-range value from code or the inspector is written
        // back into the field.
        iterations = Mathf.Clamp(iterations, 1, _blurs.Count);

        if( _lastIterations == iterations )
        {
            return;
        }

        var execute = new List<RGGraphProcessor>(){ screenColorTexture, bufferTexture, copy }; 

        for( var i = 0; i < iterations; i ++ )
        {
            execute.Add( _blurs[ i ] );
        }

        // With an even count, copy2 runs last on the final blur's output and input; for example, 2
        // gives screen, buffer, copy, blur, blur1, copy2, while 3 ends at boxBlur2.
        if( iterations % 2 == 0 )
        {
            var t = _blurs[ iterations - 1 ];
            
            copy2.SetTextureSlotInputs( t.output, t.input );
            execute.Add( copy2 );
        }

        _lastIterations = iterations;

        graph.SetProcessOrder(  execute );
    }
}
