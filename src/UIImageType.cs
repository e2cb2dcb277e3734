/*
 * Base for image kinds that style UIImage nodes: it keeps a list of the images assigned to it, and
 * subclasses override the _Assign, _ApplyChange, _Clear and _Sync hooks. Firing onChange reruns
 * _ApplyChange on every listed image; Assign registers an image and applies at once, Clear
 * unregisters it. GetUIColor resolves a colour from the type's own member first, then from the
 * image's parent style.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Godot;

namespace Welnevio
{
    [Tool][Icon("res://addons/welnevio_action_library/Icons/UIImage.svg")]
    [GlobalClass]
    public abstract partial class UIImageType:Resource
    {
        public readonly EventSlot<Null> onChange = new EventSlot<Null>();

        private List<UIImage> _images = new List<UIImage>();

        public UIImageType()
        {
            // Registered in the constructor so every instance reacts to onChange without further
            // setup.
            onChange.AddAction( (_)=> ApplyChanges() );
        }

        public void Assign( UIImage image )
        {
            // The check keeps each image listed once, so ApplyChanges reaches it once, while a
            // repeated Assign still reruns both hooks.
            if ( !_images.Contains( image ) )
            {
                _images.Add( image );
            }

            _Assign( image );
            _ApplyChange( image );
        }

        public void Clear( UIImage image )
        {
            _images.Remove( image );
            _Clear( image );
        }

        public void Sync( UIImage image )
        {
            _Sync( image );
        }

        protected virtual void _Sync( UIImage image )
        {

        }

        public void ApplyChanges()
        {
            _images.ForEach( i => _ApplyChange( i ) );
        }

        public virtual UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName )
        {
            return null;
        }

        public virtual UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName )
        {
            return null;
        }


        protected virtual void _ApplyChange( UIImage image )
        {
            
        }

        protected virtual void _Assign( UIImage image )
        {

        }

        protected virtual void _Clear( UIImage image )
        {

        }

        public virtual string[] GetColorShaderProperties()
        {
            return new string[] {};
        }

        public virtual string[] GetNumberShaderProperties()
        {
            return new string[] {};
        }

        protected UIColor GetUIColor( UIColor member, UIImage parent, string name )
        {
            if ( member != null )
            {
                return member;
            }

            // When the image has no parent style, no colour is found.
            var style = parent.parentStyle;

            if ( style == null )
            {
                return null;
            }

            // Looks for the parent style's colour entry whose property name equals the shader
            // property name; without one the result is null.
            var shaderProperty = Arrays.Find( style.colorProperties, (c) => c.colorPropertyName.propertyName == name );

            if ( shaderProperty != null )
            {
                return shaderProperty.color;
            }

            return null;
        }

        protected void AssignColor( UIImage image, CustomMaterialProperty<Color> colorProperty, UIColor memberColor )
        {
            image.CopyColorShaderPropertyFrom
            (
                colorProperty,
                GetUIColor( memberColor, image, colorProperty.propertyName )
            );
        }
    }
}
