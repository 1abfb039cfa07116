// Stand-in for XNA 3.1's graphics (Microsoft.Xna.Framework.Graphics). Nothing is rendered: each draw
// adds a line of text to the picture being drawn, the back buffer's or a render target's, and
// Game.Run prints the back buffer's picture. Textures, models and effects are blank placeholders
// that carry their asset names.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum ShaderProfile { VS_2_0, PS_2_0 }
    public enum SurfaceFormat { Color }
    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteSortMode { Immediate }
    public enum SaveStateMode { SaveState }

    public class PresentationParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
    }

    public class DisplayMode
    {
        public SurfaceFormat Format { get { return SurfaceFormat.Color; } }
    }

    public class GraphicsDevice
    {
        PresentationParameters presentationParameters = new PresentationParameters();
        DisplayMode displayMode = new DisplayMode();
        List<string> backBuffer = new List<string>();
        List<string> picture;

        /// <summary>
        /// The device that Game.Run made; models and avatars draw into its picture.
        /// </summary>
        internal static GraphicsDevice Current;

        internal GraphicsDevice(int width, int height)
        {
            Current = this;
            presentationParameters.BackBufferWidth = width;
            presentationParameters.BackBufferHeight = height;
            picture = backBuffer;
        }

        public PresentationParameters PresentationParameters { get { return presentationParameters; } }
        public DisplayMode DisplayMode { get { return displayMode; } }

        /// <summary>
        /// The back buffer's draws, one line each, in draw order.
        /// </summary>
        internal List<string> Picture { get { return backBuffer; } }

        /// <summary>
        /// The colour is ignored and the picture being drawn is emptied, unlike XNA, which fills
        /// the target with that colour.
        /// </summary>
        public void Clear(Color color)
        {
            picture.Clear();
        }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            picture = (renderTarget == null) ? backBuffer : renderTarget.picture;
        }

        internal void Add(string drawn)
        {
            picture.Add(drawn);
        }

        /// <summary>
        /// Where the origin of world lands on a 1280x720 screen, y down, or "behind".
        /// </summary>
        internal static string ScreenPoint(Matrix world, Matrix view, Matrix projection)
        {
            Matrix m = world * view * projection;
            if (m.M44 <= 0)
                return "behind";
            int x = (int)Math.Round((m.M41 / m.M44 + 1) * 640);
            int y = (int)Math.Round((1 - m.M42 / m.M44) * 360);
            return x + "," + y;
        }

        internal static string Tint(Color color)
        {
            if (color.R == 255 && color.G == 255 && color.B == 255 && color.A == 255)
                return "";
            return " " + color.R + "," + color.G + "," + color.B + "," + color.A;
        }
    }

    public class Texture
    {
        public string Name { get; set; }
    }

    public class Texture2D : Texture { }

    public class TextureCube : Texture { }

    public class RenderTarget2D
    {
        internal List<string> picture = new List<string>();

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format) { }

        /// <summary>
        /// Each call gives a new texture with no pixels, named after the draws in the target,
        /// unlike XNA, whose texture holds the rendered image.
        /// </summary>
        public Texture2D GetTexture()
        {
            Texture2D texture = new Texture2D();
            texture.Name = "rendertarget[" + string.Join("; ", picture) + "]";
            return texture;
        }
    }

    public class SpriteFont
    {
        public const int CHARACTER_WIDTH = 7;
        public const int LINE_HEIGHT = 20;

        internal SpriteFont() { }

        /// <summary>
        /// Every character counts as 7 by 20, line breaks included, unlike XNA, which measures each
        /// glyph and adds lines.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            return new Vector2(text.Length * CHARACTER_WIDTH, LINE_HEIGHT);
        }
    }

    public class SpriteBatch
    {
        GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }
        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            device.Add("sprite " + texture.Name + " " + (int)position.X + "," + (int)position.Y + GraphicsDevice.Tint(color));
        }

        /// <summary>
        /// Only the rectangle's corner is used and its size is ignored here, unlike XNA, which
        /// stretches the sprite to fill it.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, new Vector2(destinationRectangle.X, destinationRectangle.Y), color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Draw(texture, destinationRectangle, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            device.Add("text \"" + text + "\" " + (int)position.X + "," + (int)position.Y + GraphicsDevice.Tint(color));
        }
    }

    public class EffectParameter
    {
        internal Matrix matrix;

        public void SetValue(Matrix value) { matrix = value; }
        /// <summary>
        /// Values other than matrices are dropped in this stub, unlike XNA, which keeps every value
        /// set.
        /// </summary>
        public void SetValue(Vector3 value) { }
        public void SetValue(Vector4 value) { }
        public void SetValue(float value) { }
        public void SetValue(Texture value) { }
    }

    public class EffectParameterCollection
    {
        Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        public EffectParameter this[string name]
        {
            get
            {
                // Any name makes a new parameter here, unlike XNA, which gives null for a name the
                // effect lacks.
                if (!parameters.ContainsKey(name))
                    parameters[name] = new EffectParameter();
                return parameters[name];
            }
        }
    }

    public class EffectPass { }

    public class EffectTechnique
    {
        List<EffectPass> passes = new List<EffectPass>() { new EffectPass() };

        public List<EffectPass> Passes { get { return passes; } }
    }

    public class Effect
    {
        EffectParameterCollection parameters = new EffectParameterCollection();
        EffectTechnique currentTechnique = new EffectTechnique();

        internal Effect() { }

        public EffectParameterCollection Parameters { get { return parameters; } }
        public EffectTechnique CurrentTechnique { get { return currentTechnique; } }
    }

    public class BasicEffect : Effect
    {
        internal BasicEffect() { }

        public Matrix World { get { return Parameters["World"].matrix; } set { Parameters["World"].SetValue(value); } }
        public Matrix View { get { return Parameters["View"].matrix; } set { Parameters["View"].SetValue(value); } }
        public Matrix Projection { get { return Parameters["Projection"].matrix; } set { Parameters["Projection"].SetValue(value); } }
        public Texture2D Texture { get; set; }

        public void EnableDefaultLighting() { }
    }

    public class ModelBone
    {
        public int Index { get { return 0; } }
    }

    public class ModelMeshPart
    {
        public Effect Effect { get; set; }
    }

    public class ModelMesh
    {
        string name;
        ModelBone parentBone;
        List<ModelMeshPart> meshParts = new List<ModelMeshPart>();

        internal ModelMesh(string name, ModelBone parentBone)
        {
            this.name = name;
            this.parentBone = parentBone;
            ModelMeshPart part = new ModelMeshPart();
            part.Effect = new BasicEffect();
            meshParts.Add(part);
        }

        public ModelBone ParentBone { get { return parentBone; } }
        public List<ModelMeshPart> MeshParts { get { return meshParts; } }

        public List<Effect> Effects
        {
            get
            {
                List<Effect> effects = new List<Effect>();
                foreach (ModelMeshPart part in meshParts)
                    effects.Add(part.Effect);
                return effects;
            }
        }

        /// <summary>
        /// Draws the mesh where its first part's effect places it.
        /// </summary>
        public void Draw()
        {
            EffectParameterCollection parameters = meshParts[0].Effect.Parameters;
            GraphicsDevice.Current.Add("model " + name + " " + GraphicsDevice.ScreenPoint(parameters["World"].matrix, parameters["View"].matrix, parameters["Projection"].matrix));
        }
    }

    /// <summary>
    /// A placeholder model: one bone and one mesh of one part, named after its asset.
    /// </summary>
    public class Model
    {
        List<ModelBone> bones = new List<ModelBone>();
        List<ModelMesh> meshes = new List<ModelMesh>();

        internal Model(string name)
        {
            bones.Add(new ModelBone());
            meshes.Add(new ModelMesh(name, bones[0]));
        }

        public List<ModelBone> Bones { get { return bones; } }
        public List<ModelMesh> Meshes { get { return meshes; } }

        /// <summary>
        /// Writes identity for every bone, unlike XNA, which composes each bone's transform with
        /// its parents'.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < bones.Count; i++)
                destinationBoneTransforms[i] = Matrix.Identity;
        }
    }
}
