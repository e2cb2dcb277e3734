/*
 * The "Grab Texture" editor button runs the viewport's current image through a GPU compute shader
 * and shows the result on a mesh. It first makes sure the viewport has rendered a fresh frame. It
 * then uploads the image into a local rendering-device texture and runs the alpha color dilation
 * program into a second, white-filled texture. The output is read back, rebuilt as an
 * ImageTexture, stored in target and set as the albedo of the mesh's StandardMaterial3D override.
 */
using Godot;
using System.Linq;

namespace Welnevio
{

[Tool,GlobalClass]
public partial class GrabTextureRD:Action
{
    [Export]
    public SubViewport viewport;

    [Export]
    public Texture2D target;

    [Export]
    public MeshInstance3D meshInstance3D;

    [ExportToolButton("Grab Texture")]
    public Callable GrabButton => Callable.From( ()=> Grab() );

    async void Grab()
    {
        var viewportUpdateMode = viewport.RenderTargetUpdateMode;

        // A viewport that does not update every frame could hold a stale image. Here it is
        // switched to Always for one frame, then its previous mode is restored.
        if ( viewportUpdateMode != SubViewport.UpdateMode.Always )
        {
            viewport.RenderTargetUpdateMode = SubViewport.UpdateMode.Always;
            await this.RequestNextFrame();
            viewport.RenderTargetUpdateMode = viewportUpdateMode;
        }
        
        // Both compute textures use the viewport's own data format, so the raw bytes from GetData
        // can be uploaded unchanged.
        var format = RDTextureFormats.GetDataFormat( viewport );


        var viewPortData = viewport.GetTexture().GetImage().GetData();

        this.LogInfo("Creating context");
        
        var context = RDContext.Local();
        context.messageLogLevel = Messages.GetLevel( MessageType.Verbose );

        this.LogInfo("Creating program");

        context.SetProgramFromPath( CEG_AlphaColorDilation.shaderPath );

        this.LogInfo("Creating textures");

        var texture = RDTexture.Create( context, viewport.Size, format );
        this.LogInfo("Usage", RDTextureFormats.UsageInfo( texture.format.UsageBits ));
        // The output texture starts white, so pixels the shader does not write stay white.
        texture.SetData( Colors.White );
        var viewportTexture =RDTexture.Create( context, viewport.Size, format );

        
        viewportTexture.SetData( viewPortData );

        this.LogInfo("Assigning input texture:", context.shader, context.shader.rid );
        // The viewport copy is assigned first as the input and the white texture second as the
        // output, as the log messages say. The shader's bindings follow that order.
        context.AssignTexture( viewportTexture );

        this.LogInfo("Assigning output texture");
        context.AssignTexture( texture );

        this.LogInfo("Compute group sizes");
        // The viewport size is split into compute groups of 8.
        context.CalculateComputeGroups(8, viewport.Size );
        
        this.LogInfo("Process compute program");

        context.ProcessComputeProgram();

        this.LogInfo("Waiting to render");
        context.SubmitAndSync();
            
        // Width, height and image format are kept so the raw bytes read back can be rebuilt into
        // an Image below.
        var w = texture.width;
        var h = texture.height;

        var f = texture.imageFormat;

        var outputData = texture.GetData();

        outputData = ( outputData as System.Collections.Generic.IEnumerable<byte> ).ToList().ToArray();

        this.LogInfo("Copying texture");

        context.SubmitAndSync();

        await this.RequestNextFrame();
        
        var builder = TextureCombinerBuffer.From( ImageTexture.CreateFromImage(Image.CreateFromData(w, h, false, f, outputData ) ), 0);

        target = builder.CreateImageTexture();

        (meshInstance3D.MaterialOverride as StandardMaterial3D).AlbedoTexture = target;

        // Cleanup comes only after the readback and after the texture has been built from the
        // copied bytes.
        context.CleanUp();

        await this.RequestNextFrame();
    }
}

}
