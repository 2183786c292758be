#!/usr/bin/env python3
"""Writes the blank placeholder sources (solid-colour PNGs, box-shaped OBJ/MTL models) and
Content.mgcb beside this file. No text, no pictures: plain colours and plain boxes only."""
import os, struct, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
GREY, DARK, DBLUE = (128, 128, 128, 255), (40, 40, 40, 255), (20, 30, 90, 255)

# name -> (width, height, RGBA)
TEXTURES = {
    "Textures/blank": (1, 1, (255, 255, 255, 255)),
    "Textures/Fondo": (64, 36, DARK),
    "Textures/MelroRa": (64, 36, (0, 0, 0, 255)),
    "Textures/Selector1": (384, 64, (30, 60, 200, 255)),
    "Textures/Selector2": (384, 64, (200, 30, 30, 255)),
    "Textures/BotonA": (32, 32, (40, 170, 40, 255)),
    "Textures/BotonB": (32, 32, (200, 40, 40, 255)),
    "Textures/BotonX": (32, 32, (40, 80, 210, 255)),
    "Textures/BotonY": (32, 32, (220, 200, 40, 255)),
    "Textures/BotonLB": (32, 32, GREY),
    "Textures/BotonRB": (32, 32, GREY),
    "Textures/BotonCruceta": (64, 64, GREY),
    "Textures/Controles": (480, 360, GREY),
    "Textures/Creditos": (832, 384, GREY),
    "Textures/Publicidad1": (832, 384, (40, 90, 90, 255)),
    "Textures/Publicidad2": (832, 384, (90, 50, 100, 255)),
    "Textures/Marco": (64, 64, (20, 20, 20, 160)),
    "Textures/PruebaMenus": (64, 36, GREY),
    "Scenes/Models/mira": (64, 64, (0, 0, 0, 0)),
    "Scenes/Models/miraPeque": (20, 20, (255, 0, 0, 255)),
    "Scenes/Models/cronometro": (96, 96, GREY),
    "Scenes/Models/minidiana1": (128, 64, GREY),
    "Scenes/Models/minidiana2": (128, 64, GREY),
    "Scenes/Models/perfect": (192, 160, (255, 220, 0, 128)),
    "Scenes/Models/HeadShot": (192, 160, (255, 220, 0, 128)),
    "Scenes/Models/candado": (832, 256, (0, 0, 0, 128)),
    "Scenes/Models/riflegol": (832, 256, (90, 90, 90, 255)),
    "Scenes/Models/riflem40a3": (832, 256, (110, 100, 80, 255)),
    "Scenes/Models/riflem82a1": (832, 256, (70, 80, 70, 255)),
    "Scenes/Models/riflesv98": (832, 256, (60, 60, 80, 255)),
    "Scenes/Models/impactoBala": (16, 16, (15, 15, 15, 255)),
    "Scenes/Models/smoke": (32, 32, (200, 200, 200, 128)),
}
TEXTURES.update({f"Scenes/Models/logro{i}": (448, 99, DBLUE) for i in range(1, 13)})

WHITE, BROWN, KHAKI, RED = (1, 1, 1), (0.45, 0.3, 0.15), (0.76, 0.69, 0.5), (0.8, 0.1, 0.1)
FIGURE = (0.15, 0.35, 0.15)
SKY = (0.7, 0.78, 0.85)

# name -> list of (min corner, max corner, diffuse colour); skybox faces point inwards.
MODELS = {
    "Scenes/Models/d": [((-50, 94.7, -2.25), (50, 194.7, -1.75), WHITE),
                        ((-5, 0, -20), (5, 170, -10), BROWN)],
    "Scenes/Models/Saco": [((-30, 0, -20), (30, 30, 20), KHAKI)],
    "Scenes/Models/lata": [((-0.037, -0.06, -0.037), (0.037, 0.06, 0.037), RED)],
    "Scenes/Models/latacolision": [((-0.037, -0.06, -0.037), (0.037, 0.06, 0.037), RED)],
    "Scenes/Models/caja": [((-0.5, 0, -0.5), (0.5, 1, 0.5), BROWN)],
    "Scenes/Models/skybox/skybox": [((-500, -500, -500), (500, 500, 500), SKY)],
}
for i, h in enumerate((2.0, 1.45, 1.35, 1.95), 1):
    for suffix in ("", "colision"):
        MODELS[f"Scenes/Models/figura{i}{suffix}"] = [((-0.3, 0, -0.15), (0.3, h, 0.15), FIGURE)]


def write(rel, data):
    path = os.path.join(HERE, rel)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb" if isinstance(data, bytes) else "w") as f:
        f.write(data)


def png(w, h, rgba):
    chunk = lambda t, d: struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d))
    raw = (b"\0" + bytes(rgba) * w) * h
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw, 9)) + chunk(b"IEND", b""))


def box_faces(lo, hi, inward):
    """Six quads as corner lists, each ordered counter-clockwise seen from the side it faces
    (OBJ's convention; checked with a cross product), plus that side's normal."""
    for axis in range(3):
        for sign in (-1, 1):
            u, v = [a for a in range(3) if a != axis]
            quad = []
            for cu, cv in ((0, 0), (1, 0), (1, 1), (0, 1)):
                p = [0.0] * 3
                p[axis] = hi[axis] if sign > 0 else lo[axis]
                p[u] = (lo, hi)[cu][u]
                p[v] = (lo, hi)[cv][v]
                quad.append(p)
            n = [0.0] * 3
            n[axis] = -sign if inward else sign
            e1 = [quad[1][k] - quad[0][k] for k in range(3)]
            e2 = [quad[2][k] - quad[0][k] for k in range(3)]
            if (e1[(axis + 1) % 3] * e2[(axis + 2) % 3] - e1[(axis + 2) % 3] * e2[(axis + 1) % 3]) * n[axis] < 0:
                quad.reverse()
            yield quad, n


def obj(name, boxes, inward):
    base = os.path.basename(name)
    o, m = [f"mtllib {base}.mtl", f"o {base}"], []
    nv = 0
    for b, (lo, hi, col) in enumerate(boxes):
        m += [f"newmtl {base}_{b}", "Ka 0 0 0", "Kd %g %g %g" % (WHITE if inward else col), "Ks 0 0 0", "d 1", "illum 1", ""]
        o.append(f"usemtl {base}_{b}")
        for quad, n in box_faces(lo, hi, inward):
            # The skybox's colour goes in vertex colours: the game draws it with DiffuseColor white.
            o += ["v %g %g %g" % tuple(p) + (" %g %g %g" % col if inward else "") for p in quad]
            o.append("vn %g %g %g" % tuple(n))
            nv += 4
            nn = nv // 4
            a, b_, c, d = (nv - 3, nv - 2, nv - 1, nv)
            o.append(f"f {a}//{nn} {b_}//{nn} {c}//{nn}")
            o.append(f"f {a}//{nn} {c}//{nn} {d}//{nn}")
    write(name + ".obj", "\n".join(o) + "\n")
    write(name + ".mtl", "\n".join(m))


mgcb = ["# Generated by make_placeholders.py; rebuild with build.sh.",
        "/outputDir:../Content", "/intermediateDir:/tmp/perfectshot-content-obj",
        "/platform:DesktopGL", "/config:", "/profile:Reach", "/compress:True",
        "/reference:../../stubs/bin/Release/net10.0/Stubs.dll", ""]
for name, (w, h, rgba) in TEXTURES.items():
    write(name + ".png", png(w, h, rgba))
    mgcb += [f"#begin {name}.png", "/importer:TextureImporter", "/processor:TextureProcessor",
             "/processorParam:ColorKeyEnabled=False", "/processorParam:GenerateMipmaps=False",
             "/processorParam:PremultiplyAlpha=True", "/processorParam:TextureFormat=Color",
             f"/build:{name}.png", ""]
for name, boxes in MODELS.items():
    obj(name, boxes, inward=name.endswith("skybox"))
    # FbxImporter is MonoGame's OpenAssetImporter in XNA mode (BasicMaterialContent); the plain
    # OpenAssetImporter writes a generic MaterialContent that the runtime cannot read back.
    mgcb += [f"#begin {name}.obj", "/importer:FbxImporter", "/processor:ModelProcessor",
             "/processorParam:DefaultEffect=BasicEffect", "/processorParam:SwapWindingOrder=False",
             f"/build:{name}.obj", ""]
mgcb += ["#begin Fonts/fonts.spritefont", "/importer:FontDescriptionImporter",
         "/processor:FontDescriptionProcessor", "/processorParam:PremultiplyAlpha=True",
         "/processorParam:TextureFormat=Color", "/build:Fonts/fonts.spritefont", ""]
for name in ("Content", "Scenes/Scene", "Scenes/Scene2", "Environment/Environment"):
    mgcb += [f"#begin {name}.xml", "/importer:XmlImporter", "/processor:PassThroughProcessor",
             f"/build:{name}.xml", ""]
write("Content.mgcb", "\n".join(mgcb))
