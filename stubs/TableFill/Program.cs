/*
 * Plain stand-in for the external TableFill program (not available here) that 007_TaskScheduler
 * starts and waits for before it reads its recipe: it fills no table, says so and exits.
 */
Console.WriteLine("TableFill stand-in: no table filled.");
