// Stand-in for Fabric Loader's client entry point: it lists the mods in mods/ of the game folder
// (the working directory), then starts the game.
package net.fabricmc.loader.impl.launch.knot;

import java.io.File;

public class KnotClient {
    public static void main(String[] args) throws InterruptedException {
        File[] mods = new File("mods").listFiles((dir, name) -> name.endsWith(".jar"));
        System.out.println("Fabric Loader: loading " + (mods == null ? 0 : mods.length) + " mods");
        if (mods != null)
            for (File mod : mods) System.out.println("  - " + mod.getName());
        net.minecraft.client.main.Main.main(args);
    }
}
