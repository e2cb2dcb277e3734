/*
 * Builds, under a UI region, a set of child nodes showing input icons and an optional localized
 * caption. UpdateInfo deletes existing non-internal children and finds the input icons library
 * through an assigned UI, the unique UI, or a parent UI. It then resolves the exported icons,
 * optionally filters them by device, resolves them again, and creates one child region per icon.
 * In each icon region the first element is the background, sized by its width scale with optional
 * nine-patch borders, and later elements are parent-anchored overlays sized from their texture's
 * aspect ratio. The rebuild runs on _Ready and whenever the updateInfo inspector toggle is set to
 * true.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Godot;

namespace Welnevio
{
    [Tool][GlobalClass][Icon("res://addons/welnevio_action_library/Icons/UIInputIcon.svg")]
    public partial class UIInputInfo:UIRegion
    {
        private InputIcon[] _inputIcons = new InputIcon[]{};

        [Export]
        public InputIcon[] inputIcons
        {
            get{ return _inputIcons; }
            set{ _inputIcons = value; }
        }
        
        [Export]
        public LocalizedString locale;

        [Export]
        public bool upperCase;

        /// <summary>
        /// Acts as an inspector button: the getter returns false, so the checkbox never stays
        /// checked, and assigning true rebuilds the icons at once.
        /// </summary>
        [Export]
        public bool updateInfo
        {
            get{ return false; }
            set
            {
                if ( value ) UpdateInfo();
            }
        }

        [Export]
        public DeviceFilter deviceFilter;

        /// <summary>
        /// Set through SetUI; when null, GetInputIconsLibrary falls back to the unique UI and then
        /// to the nearest parent UI.
        /// </summary>
        private UI ui;

        public override void _Ready()
        {
            UpdateInfo();
        }

        private void UpdateInfo()
        {
            // Children are removed before any early return, so a null icon array or a missing
            // library leaves the region empty rather than showing stale icons.
            Nodes.RemoveAndDeleteChildren( this, includeInternal:false );

            if ( inputIcons == null )
            {
                return;
            }

            var library = GetInputIconsLibrary();

            if ( library == null )
            {
                return;
            }
            
            var resolvedIcons = library.ResolveIcons( inputIcons );

            Nodes.LogInfo( this, "Resolved Icons:\n", inputIcons, "\n>>\n", resolvedIcons);

            if ( deviceFilter != null )
            {
                // old is used only by the log line below, to show the list before filtering.
                var old = Lists.From( resolvedIcons );

                resolvedIcons = Lists.Filter( resolvedIcons, i => deviceFilter.BelongsToDevice( i ) );

                Nodes.LogInfo( this, "Device Filtered Icons:\n", old, "\n>>\n", resolvedIcons );
            }

            // The filtered list is resolved a second time; ToArray turns it back into the array
            // form ResolveIcons takes.
            resolvedIcons = library.ResolveIcons( resolvedIcons.ToArray() );

            resolvedIcons.ForEach( (i)=> AddIcon( i ) );

            if ( locale != null )
            {
                var info = Nodes.CreateChild<UIText>( this, "Locale" );
                info.locale = locale;
                info.font = library.font;
                // An explicit fontSize on this region wins; when it is null, the library's font
                // size is used.
                info.fontSize = fontSize != null ? fontSize : library.fontSize;
                info.Uppercase = upperCase;
                // A quarter-em left margin separates the caption from the icons before it.
                info.marginLeft = UINumber.EM( 0.25f );
            }
        }

        public void SetUI( UI ui )
        {
            this.ui = ui;
        }

        private InputIconsLibrary GetInputIconsLibrary()
        {
            // Lookup order: the UI given to SetUI, then the unique UI, then a parent UI; null
            // means no library, and UpdateInfo stops.
            var ui = this.ui != null ? this.ui : Unique<UI>.Get();

            if ( ui == null )
            {
                ui = Nodes.FindParentThatIs<UI>( this );

                if ( ui == null )
                {
                    Nodes.LogInfo( this, "No UI in parents >", ui );
                    return null;
                }
            }
            
            return ui.settings.inputIconsLibrary;
        }

        private void AddIcon( InputIcon inputIcon )
        {
            if ( inputIcon == null )
            {
                return;
            }
            
            var library = GetInputIconsLibrary();

            var definition = library.GetInputIconDefinition( inputIcon );

            if ( definition == null )
            {
                return;
            }

            var iconRegion = Nodes.CreateChild<UIRegion>( this );

            var elements = definition.GetIconElementsForIcon( inputIcon );
 
            elements.ForEach
            ( 
                e => AddElement( iconRegion, e, e == elements[ 0 ] )
            );
        }

        private void AddElement( UIRegion iconRegion, IconElement element, bool isBG )
        {
            var library = GetInputIconsLibrary();

            if ( element is TextureIconElement )
            {
                var textureElement = element as TextureIconElement;

                var texture = textureElement.texture;

                var image = Nodes.CreateChild<UIImage>( iconRegion );

                image.Texture = texture;
                image.ExpandMode = TextureRect.ExpandModeEnum.IgnoreSize;
                image.StretchMode = TextureRect.StretchModeEnum.Scale;

                image.height = UINumber.EM( library.iconHeightInEm );

                if ( isBG )
                {
                    // Example: with iconHeightInEm 1.5 and widthScale 2, the background is 1.5 em
                    // high and 3 em wide.
                    image.width = UINumber.EM( library.iconHeightInEm * textureElement.widthScale );

                    if ( textureElement.hasBorders )
                    {
                        var npt = new NinePatchUIImageType();

                        npt.leftPixelOffset = textureElement.borderLeft;
                        npt.rightPixelOffset = textureElement.borderRight;
                        npt.topPixelOffset = textureElement.borderTop;
                        npt.bottomPixelOffset = textureElement.borderBottom;

                        image.imageType = npt;
                    }
                }
                else
                {
                    // Overlays keep the texture's proportions: a 64×32 texture gives aspectRatio
                    // 2, so with a 1 em icon height it becomes 2 em wide.
                    var size = texture.GetSize();
                    var aspectRatio = size.X / size.Y;

                    image.width = UINumber.EM( library.iconHeightInEm ).GetMultiplied( aspectRatio );
                    image.top = UINumber.EM( 0 );
                    // Parent_Anchor places the overlay on top of the background instead of beside
                    // it; Left or Right alignment pins it to that edge, and any other alignment
                    // sets neither side.
                    image.position = UIPosition.Parent_Anchor;

                    if ( TextureIconOverlayAlignment.Left == textureElement.alignment  )
                    {
                        image.left = UINumber.EM( 0 );
                    }

                    if ( TextureIconOverlayAlignment.Right == textureElement.alignment )
                    {
                        image.right = UINumber.EM( 0 );
                    }
                }

                if ( textureElement.rotation != 0 )
                {
                    image.rotation = UINumber.Create(textureElement.rotation);
                }
            }
            else if ( element is LabelIconElement )
            {
                var labelElement = element as LabelIconElement;
                
                var text = Nodes.CreateChild<UIText>( iconRegion );
                text.font = library.font; 
                // A fontScale of 1 reuses the library size directly; another value, such as 0.5,
                // scales it, giving half the library size.
                text.fontSize = labelElement.fontScale == 1 ? library.fontSize : library.fontSize.GetMultiplied( labelElement.fontScale );
                text.locale = labelElement.locale;

                // The label fills the whole icon region and is centered both ways, so its text
                // sits over the middle of the background.
                text.width = UINumber.PW(100);
                text.height = UINumber.PH(100);
                text.left = UINumber.EM(0);
                text.top = UINumber.EM(0);
                text.position = UIPosition.Parent_Anchor;
                text.alwaysMinimumSize = false;

                text.HorizontalAlignment = HorizontalAlignment.Center;
                text.VerticalAlignment = VerticalAlignment.Center;

                text.Uppercase = labelElement.fontIsUpperCase;

            }
        }
    }
}
