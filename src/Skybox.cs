/*
 * Draws a cube-map background that stays centred on the camera. The constructor loads the cube
 * model, the named cube texture and the skybox effect from the given ContentManager. Draw then
 * gives every mesh part that effect, sets its matrices, texture and camera position, and draws
 * each mesh.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Avatar_Sniper
{
    public class Skybox
    {
        Model skyBox;
        TextureCube skyBoxTexture;
        Effect skyBoxEffect;
        float size = 10000;

        public Skybox(string skyboxTexture, ContentManager Content)
        {
            skyBox = Content.Load<Model>("Skyboxes/cube");
            skyBoxTexture = Content.Load<TextureCube>(skyboxTexture);
            skyBoxEffect = Content.Load<Effect>("Shaders/Skybox");
        }
        
        public void Draw(Matrix view, Matrix projection, Vector3 cameraPosition)
        {
            // mesh.Draw sits inside the pass loop, so a technique with several passes draws every
            // mesh once per pass.
            foreach (EffectPass pass in skyBoxEffect.CurrentTechnique.Passes)
            {
                foreach (ModelMesh mesh in skyBox.Meshes)
                {
                    foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                        meshPart.Effect = skyBoxEffect;
                        // World is rebuilt on each draw as a scale followed by a move to
                        // cameraPosition. The camera therefore always sits at the cube's centre
                        // and never reaches its walls.
                        meshPart.Effect.Parameters["World"].SetValue(Matrix.CreateScale(size) * Matrix.CreateTranslation(cameraPosition));
                        meshPart.Effect.Parameters["View"].SetValue(view);
                        meshPart.Effect.Parameters["Projection"].SetValue(projection);
                        meshPart.Effect.Parameters["SkyBoxTexture"].SetValue(skyBoxTexture);
                        meshPart.Effect.Parameters["CameraPosition"].SetValue(cameraPosition);

                    }
                    mesh.Draw();
                }
            }
        }
    }
}
