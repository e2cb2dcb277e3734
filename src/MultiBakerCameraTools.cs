/*
 * Declares an empty public class in the Welnevio namespace with no members.
 */
using Godot;

namespace Welnevio;

public class MultiBakerCameraTools{}
