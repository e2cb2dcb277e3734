#if TOOLS
#nullable enable

using Godot;
using System;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class FrameSmoothingTableGenerator:Node
{
  [Export]
  public string? path = null;

	[ExportToolButton( "Compute" )]
	public Callable ComputeButton
	=> Callable.From( Compute );

	async void Compute()
	{
		await FrameSmoothingTable.ComputeAndSaveTable( this, path );
	}	


}

#endif
