/*
 * Moves and animates a randomly generated avatar that wanders inside rectangular X/Z limits. A
 * timer switches each pedestrian between walking and resting. At the start of a walk it takes one
 * of eight random directions and reverses it at the limits, and a sideways collision cuts the walk
 * short. While walking it plays a custom walk clip, and while standing still it uses the shared
 * standing animation. Die switches to the faint clip, and about 1.5 seconds later updates stop.
 * SetParameters must run before drawing, because it supplies the renderer that customDraw uses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CustomAvatarAnimation;

namespace Avatar_Sniper
{
    /// <summary>
    /// Enum representing animations:
    /// -Faint: When the avatar falls sideways and faints.
    /// -Run: Used to 'run' across the ground.
    /// -Sit_Idle: A standard "sitting on a chair" animation.
    /// -Walk: Used to walk across the ground.
    /// </summary>
    public enum AnimationType { Faint, Run, Sit_Idle, Walk, Pose1 };

    public class Pedestrian : Entity3D
    {
        #region fields and stuff

        /// <summary>
        /// The time, in milliseconds, it takes for a pedestrian to walk from point to point.
        /// </summary>
        const int WALK_TIME = 3000;
        /// <summary>
        /// Rest length in milliseconds. The update timer is set to its negative, so the pedestrian
        /// stands still until the timer climbs back above zero.
        /// </summary>
        const int REST_TIME = 1000;

        /// <summary>
        /// Shared by every pedestrian and drawn whenever no custom clip is in use.
        /// </summary>
        public static AvatarAnimation AvatarAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand3);

        /// <summary>
        /// The list of bone matrices pointing to the default avatar animation.
        /// </summary>
        IList<Matrix> currentBoneTransforms;

        /// <summary>
        /// The current custom animation type.
        /// </summary>
        AnimationType currentAnimation;

        /// <summary>
        /// The list of custom animations.
        /// </summary>
        CustomAvatarAnimationPlayer[] customAnimations = new CustomAvatarAnimationPlayer[5];

        /// <summary>
        /// The avatar expression to show while using custom animations.
        /// </summary>
        AvatarExpression customExpression = new AvatarExpression();
        /// <summary>
        /// True while the custom clip's bone transforms should be drawn instead of the shared
        /// standing animation.
        /// </summary>
        bool usingCustomAnims = false;

        public AvatarRenderer AvatarModel;
        public AvatarDescription AvatarDescription;

        /// <summary>
        /// Movement parameters.
        /// </summary>
        float updateTimer = 0;
        /// <summary>
        /// Walking bounds in world units. The update turns the pedestrian back when its bounding
        /// box crosses them.
        /// </summary>
        public int XLimit_Max;
        public int XLimit_Min;
        public int ZLimit_Max;
        public int ZLimit_Min;

        /// <summary>
        /// Set by Die. deadTimer then counts the milliseconds since death, so the update can stop
        /// once they pass 1500.
        /// </summary>
        bool dead = false;
        float deadTimer = 0;
        #endregion

        /// <summary>
        /// Gets/Sets the current animation type.
        /// </summary>
        public AnimationType CurrentAnimation
        {
            get { return currentAnimation; }
            set
            {
                // Assigning any value, even the current one, rewinds that clip to its start. The
                // update relies on this to restart a clip that has finished.
                customAnimations[(int)value].CurrentPosition = TimeSpan.Zero;
                currentAnimation = value;
            }
        }


        public Pedestrian(Vector3 position, Model model, Vector3 dimensions, Game1 game) 
            : base(position, model, dimensions, game)
        {
            customLoadContent();

            Velocity = Vector3.Zero;

            // Next excludes its upper bound, so the start is -1000 to 2999 ms. This staggers
            // pedestrians: some begin resting and others begin part way through a walk.
            updateTimer = Game1.RandomNumber.Next(-REST_TIME, WALK_TIME);
        }


        /// <summary>
        /// Call this after construction. It supplies the renderer and description used for drawing
        /// and places the pedestrian either in the spawn area or at a fixed point.
        /// </summary>
        public void SetParameters(AvatarDescription description, AvatarRenderer renderer, SpawnArea spawnArea)
        {
            AvatarDescription = description;
            AvatarModel = renderer;

            if (spawnArea == null)
            {
                // With no spawn area, the limits are a 100 unit square around the teleport point.
                Teleport(new Vector3(0, Dimensions.Y / 2, -750));

                XLimit_Max = (int)Position.X + 50;
                XLimit_Min = (int)Position.X - 50;
                ZLimit_Max = (int)Position.Z + 50;
                ZLimit_Min = (int)Position.Z - 50;
            }
            else
            {
                XLimit_Max = (int)spawnArea.MaxX;
                XLimit_Min = (int)spawnArea.MinX;
                ZLimit_Max = (int)spawnArea.MaxZ;
                ZLimit_Min = (int)spawnArea.MinZ;

                // Picks a random X and Z inside the area, never exactly MaxX or MaxZ. Adding half
                // the height to MaxY puts the box bottom on the area's top face, since customDraw
                // treats Position as the box centre.
                Teleport(new Vector3(Game1.RandomNumber.Next((int)spawnArea.MinX, (int)spawnArea.MaxX),
                                    spawnArea.MaxY + Dimensions.Y / 2, 
                                    Game1.RandomNumber.Next((int)spawnArea.MinZ, (int)spawnArea.MaxZ))); 
            }
        }

        private void customLoadContent()
        {
            // Slots are indexed by casting AnimationType, so the load order must follow the enum
            // order: Faint, Run, Sit_Idle, Walk. Slot 4, for Pose1, is not filled here.
            CustomAvatarAnimationData data = game.Content.Load<CustomAvatarAnimationData>("Animations/Faint");
            customAnimations[0] = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            data = game.Content.Load<CustomAvatarAnimationData>("Animations/Run");
            customAnimations[1] = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            data = game.Content.Load<CustomAvatarAnimationData>("Animations/Sit Idle");
            customAnimations[2] = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            data = game.Content.Load<CustomAvatarAnimationData>("Animations/Walk");
            customAnimations[3] = new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);

            CurrentAnimation = AnimationType.Faint;
        }

        public override void customUpdate(GameTime gameTime)
        {
            // While the camera follows a bullet, the whole update is skipped, including the base
            // update, so every pedestrian freezes in place.
            if (Game1.Camera.FollowingBullet)
                return;

            if (dead)
            {
                // Once more than 1500 ms have passed since Die, the update returns at once, so the
                // faint clip stops advancing and holds its current pose.
                if (deadTimer <= 1500)
                    deadTimer += gameTime.ElapsedGameTime.Milliseconds;
                else
                    return;
            }

            if (!dead)
            {
                updateTimer += gameTime.ElapsedGameTime.Milliseconds;

                // A walk lasts until the timer reaches 3000 ms. It then jumps to -1000, giving one
                // second of rest before the next walk starts at 0.
                if (updateTimer >= WALK_TIME)
                {
                    updateTimer = -REST_TIME;
                }

                if (updateTimer > 0)
                {
                    //walking
                    if (Velocity == Vector3.Zero)
                    {
                        //randomly generate direction
                        int randomDir = Game1.RandomNumber.Next(1, 9);

                        // Diagonal moves use 0.35 on each axis, giving a speed of about 0.49,
                        // close to the 0.5 of straight moves.
                        if (randomDir == 1)
                            Velocity = new Vector3(0.5f, 0, 0);
                        else if (randomDir == 2)
                            Velocity = new Vector3(0.35f, 0, 0.35f);
                        else if (randomDir == 3)
                            Velocity = new Vector3(-0.35f, 0, 0.35f);
                        else if (randomDir == 4)
                            Velocity = new Vector3(0, 0, 0.5f);
                        else if (randomDir == 5)
                            Velocity = new Vector3(-0.5f, 0, 0);
                        else if (randomDir == 6)
                            Velocity = new Vector3(-0.35f, 0, -0.35f);
                        else if (randomDir == 7)
                            Velocity = new Vector3(0, 0, -0.5f);
                        else if (randomDir == 8)
                            Velocity = new Vector3(0.35f, 0, -0.35f);
                    }

                    //cross XLimits? Reverse direction
                    if (MaxX > XLimit_Max)
                    {
                        // Stepping back 2 units before reversing moves the box back toward the
                        // limit, so it is less likely to still be outside and flip straight back
                        // on the next update.
                        Move(new Vector3(-2, 0, 0));
                        velocity.X *= -1;
                    }
                    else if (MinX < XLimit_Min)
                    {
                        Move(new Vector3(2, 0, 0));
                        velocity.X *= -1;
                    }

                    //cross ZLimits? Reverse direction
                    if (MaxZ > ZLimit_Max)
                    {
                        Move(new Vector3(0, 0, -2));
                        velocity.Z *= -1;
                    }
                    else if (MinZ < ZLimit_Min)
                    {
                        Move(new Vector3(0, 0, 2));
                        velocity.Z *= -1;
                    }
                }
                else //resting
                    Velocity = Vector3.Zero;


                if (Velocity != Vector3.Zero)
                {
                    // The heading is atan2(x, z), so moving along +Z gives 0 and moving along +X
                    // gives a quarter turn. customDraw applies it negated.
                    Vector2 vel = new Vector2(Velocity.X, Velocity.Z);

                    //rotation
                    rotationY = (float)Math.Atan2(vel.X, vel.Y);
                }
            }
            else
            {
                Velocity = Vector3.Zero;
            }

            //animation handling
            bool playerDone = false;

            // A dead pedestrian keeps playing the current custom clip, which Die set to Faint. A
            // still one uses the shared standing animation, and a moving one switches to Walk.
            if (dead)
            {
                usingCustomAnims = true;
            }
            else if (Velocity == Vector3.Zero)
            {
                usingCustomAnims = false;
            }
            else
            {
                // The check stops the walk clip from being rewound on every frame, since the
                // setter resets its position.
                if (CurrentAnimation != AnimationType.Walk)
                    CurrentAnimation = AnimationType.Walk;

                usingCustomAnims = true;
            }

            customAnimations[(int)CurrentAnimation].Update(gameTime.ElapsedGameTime, true);
            currentBoneTransforms = customAnimations[(int)CurrentAnimation].BoneTransforms;

            // Only a position exactly equal to the clip length counts as finished. Reassigning
            // CurrentAnimation below then rewinds that clip to zero.
            if (customAnimations[(int)CurrentAnimation].CurrentPosition ==
                customAnimations[(int)CurrentAnimation].Length)
            {
                playerDone = true;
            }

            //reset animations if one of them is done
            if (playerDone)
            {
                CurrentAnimation = CurrentAnimation;
            }

            // The base update runs with the velocity chosen above for this frame.
            base.customUpdate(gameTime);
        }

        /// <summary>
        /// Performs actions to kill the pedestrian.
        /// </summary>
        public void Die()
        {
            // Setting Faint here rewinds the faint clip, so the collapse plays from its start.
            dead = true;
            CurrentAnimation = AnimationType.Faint;
        }


        public override void customDraw()
        {
            // The avatar is scaled by 40 and lowered by half the box height, so its feet sit at
            // the bottom of the collision box rather than its centre.
            AvatarModel.World = Matrix.CreateScale(40.0f) * Matrix.CreateRotationY(-rotationY) * 
                Matrix.CreateTranslation(Position + new Vector3(0, -(Dimensions.Y / 2), 0));

            AvatarModel.Projection = Game1.Camera.ProjectionMatrix;
            AvatarModel.View = Game1.Camera.ViewMatrix;

            // The shared standing animation is drawn when no custom bones exist yet or when custom
            // clips are not in use.
            if (currentBoneTransforms != null && usingCustomAnims)
                AvatarModel.Draw(currentBoneTransforms, customExpression);
            else
                AvatarModel.Draw(AvatarAnimation.BoneTransforms, AvatarAnimation.Expression);
        }

        protected override void onCollision(Entity3D other, Vector3 adjVector)
        {
            // Overlaps with a spawn area are ignored entirely, so the area never pushes
            // pedestrians or ends their walk.
            if (other is SpawnArea)
                return;

            // A push with any X or Z part ends the walk by setting the timer to 3000 ms, so the
            // next update starts a rest. A purely vertical push leaves the walk running.
            if (adjVector.X != 0 || adjVector.Z != 0)
            {
                updateTimer = WALK_TIME;
            }

            base.onCollision(other, adjVector);
        }
    }
}
