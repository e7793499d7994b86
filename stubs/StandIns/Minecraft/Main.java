// Stand-in for the Minecraft client (net.minecraft.client.main.Main): it draws nothing, prints
// the version and player it was started for, and stays open a while as the game does.
package net.minecraft.client.main;

public class Main {
    public static void main(String[] args) throws InterruptedException {
        System.out.println("Minecraft " + arg(args, "--version") + " started for player " + arg(args, "--username")
                + " in " + arg(args, "--gameDir"));
        Thread.sleep(Long.getLong("standin.playMillis", 5000));
        System.out.println("Stopping!");
    }

    private static String arg(String[] args, String name) {
        for (int i = 0; i + 1 < args.length; i++)
            if (args[i].equals(name)) return args[i + 1];
        return "?";
    }
}
