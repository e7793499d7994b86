// Stand-in for Fabric Loader's client entry point: it lists the mods in mods/ of the game folder
// (the working directory), stops as Fabric does when two jars hold the same mod id, then starts the game.
package net.fabricmc.loader.impl.launch.knot;

import java.io.File;
import java.io.IOException;
import java.nio.charset.StandardCharsets;
import java.util.HashMap;
import java.util.Map;
import java.util.regex.Matcher;
import java.util.regex.Pattern;
import java.util.zip.ZipFile;

public class KnotClient {
    public static void main(String[] args) throws InterruptedException, IOException {
        File[] mods = new File("mods").listFiles((dir, name) -> name.endsWith(".jar"));
        System.out.println("Fabric Loader: loading " + (mods == null ? 0 : mods.length) + " mods");
        Map<String, String> jarsById = new HashMap<>();
        if (mods != null)
            for (File mod : mods) {
                System.out.println("  - " + mod.getName());
                try (ZipFile jar = new ZipFile(mod)) {
                    String json = new String(jar.getInputStream(jar.getEntry("fabric.mod.json")).readAllBytes(), StandardCharsets.UTF_8);
                    Matcher id = Pattern.compile("\"id\"\\s*:\\s*\"([^\"]+)\"").matcher(json);
                    String other = id.find() ? jarsById.put(id.group(1), mod.getName()) : null;
                    if (other != null) {
                        System.err.println("Duplicate mod " + id.group(1) + ": " + other + " and " + mod.getName());
                        System.exit(1);
                    }
                }
            }
        net.minecraft.client.main.Main.main(args);
    }
}
