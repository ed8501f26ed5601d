/*
 * Holds the measured input and desired output channel arrays as static fields, so every user of
 * this type reads and writes the same two arrays.
 */
using System;
using System.Text.Json;

namespace TaskScheduler
{
    /// <summary>
    /// Creates the master instance of the machine state
    /// that reflects two states:
    /// 1. The measured state
    /// and
    /// 2. The state desired.
    /// 
    /// Both are Boolean arrays. The measured state tells us the present state
    /// of the machine (where the digital inputs are an encoding of the digital outputs).
    /// The desired state tells us how we want to set the machine state (where the
    /// digital outputs are an encoding of the digital inputs)
    /// </summary>
    struct MachineState
    {
        /// <summary>
        /// Not allocated here; as static array fields they start as null until another part of the
        /// program assigns them.
        /// </summary>
        public static bool[] digitalInputChannels;
        public static bool[] digitalOutputChannels;   
    }
}
